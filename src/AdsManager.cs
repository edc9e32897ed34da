using System;
using UnityEngine;
using Ads;

/// <summary>
/// Banner and rewarded video ads. Remove() (any package bought, see GameManager.AddProduct) turns
/// the banner off for good, saved under Configuare.Key_RemoveAds; rewarded videos stay available.
/// </summary>
public class AdsManager : TSingleton<AdsManager>
{
    public void ShowBanner(bool isShow)
    {
        if (isShow && !IsRemoved())
        {
            if (!AdNetwork.bannerShown)
            {
                AdNetwork.ShowBanner();
            }
        }
        else if (AdNetwork.bannerShown)
        {
            AdNetwork.HideBanner();
        }
    }

    /// <summary>
    /// onSuccess runs only when the video was watched to the end; otherwise onFail, which may be
    /// null.
    /// </summary>
    public void ShowRewardedAds(Action onSuccess, Action onFail)
    {
        AdNetwork.ShowRewarded(watched =>
        {
            if (watched)
            {
                if (onSuccess != null) onSuccess();
            }
            else if (onFail != null)
            {
                onFail();
            }
        });
    }

    public void Remove()
    {
        PlayerPrefs.SetInt(Configuare.Key_RemoveAds, 1);
        ShowBanner(false);
    }

    bool IsRemoved()
    {
        return PlayerPrefs.GetInt(Configuare.Key_RemoveAds, 0) > 0;
    }
}
