/*
 * Applies a remote event package to the sale popup. LoadEvent passes the package JSON from
 * RemoteTuningVariables to eventScale, then downloads the banner image the package names and sets
 * it as the offer background. While enabled, the component registers LoadEvent as the update
 * callback, and it runs LoadEvent once at Start.
 */
using UnityEngine;
using System.Collections;

public class RemoteController : MonoBehaviour
{

    [Header("Popup")]
    public EventSale eventScale;

    void Start()
    {
        // Without the tuning singleton there is no remote data, so nothing is registered.
        if (null == TSingleton<RemoteTuningVariables>.Instance)
        {
            return;
        }
        TSingleton<RemoteTuningVariables>.Instance.RegEvent(this.LoadEvent);
        this.LoadEvent();
        Debug.Log("RemoteTuningVariables");
    }

    public void LoadEvent()
    {
        string json = TSingleton<RemoteTuningVariables>.Instance.eventPackage;
        // An empty package means there is no event, so the popup and banner are left as they are.
        if (!string.Empty.Equals(json))
        {
            this.eventScale.SetPackage(json);
            StartCoroutine(LoadImageUrl(this.eventScale.package.urlBanner));
        }
    }

    IEnumerator LoadImageUrl(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // The texture is sized from the downloaded image, and LoadImageIntoTexture then fills it.
        Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(texture);
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        // The pivot is at the centre, at 100 pixels per world unit.
        this.eventScale.spr_BgEvent = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100.0f);
        this.eventScale.guiOffer.SetBackground(this.eventScale.spr_BgEvent);
        www.Dispose();
        www = null;
    }

    private void OnEnable()
    {
        if (null != TSingleton<RemoteTuningVariables>.Instance)
        {
            TSingleton<RemoteTuningVariables>.Instance.RegEvent(this.LoadEvent);
        }
    }

    private void OnDisable()
    {
        if (null != TSingleton<RemoteTuningVariables>.Instance)
        {
            // Clears the callback so updates stop reaching this disabled object; OnEnable sets it again.
            TSingleton<RemoteTuningVariables>.Instance.RegEvent(null);
        }
    }
}
