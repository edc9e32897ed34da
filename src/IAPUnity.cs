/*
 * Maps IAPType values to store product IDs and starts purchases through UnityInAppsIntegration. It
 * keeps one completion callback, which BuySuccessful invokes. All lookups read idProducts_Android
 * only.
 */
using UnityEngine;
using System;

public class IAPUnity : TSingleton<IAPUnity> 
{
	public InAppIDs[] idProducts_Android;
	public InAppIDs[] idProducts_IOS;
	/// <summary>
	/// Overwritten by every BuyProduct call, even when that purchase returns early.
	/// </summary>
	Action OnCompletedIAP = null;

	public InAppIDs[] GetIdProducts()
	{
		return idProducts_Android;
	}

	public string GetIdByType(IAPType type)
	{
		// Linear search that returns the first matching ID, or an empty string when none matches.
		for(int i = 0 ; i < idProducts_Android.Length; i++){
			if (type == idProducts_Android[i].type) {
				return idProducts_Android[i].id;
			}
		}
		return string.Empty;
	}

	public int IDIndexOf(string id)
	{
		for(int i = 0 ; i < idProducts_Android.Length; i++){
			if (id.Equals(idProducts_Android[i].id)) {
				return i;
			}
		}
		// -1 signals that the ID is not in the list.
		return -1;
	}
	
	
	public string GetLocalizedPrice(IAPType type)
	{
		return UnityInAppsIntegration.THIS.GetLocalizedPriceById(GetIdByType(type));
	}
	
	public string GetTitle(IAPType type)
	{
		return UnityInAppsIntegration.THIS.GetTitleById(GetIdByType(type));
	}

    public void BuyProduct(PriceProduct price, Action OnCallback = null)
    {
        OnCompletedIAP = OnCallback;

        if (IAPType.NONE == price.type) {
            return;
        }

        // An IAPType without an ID plays the failure sound, and the stored callback is not run.
        string id = GetIdByType (price.type);
        if (string.Empty.Equals(id))
        {
            BuyFail();
            return;
        }

        // Master users skip the store and go straight to the success callback.
        if(GameManager.Instance.isMasterUser){
            BuySuccessful();
        }
        else{
            UnityInAppsIntegration.THIS.BuyProductID(id);
        }
    }

	public void BuySuccessful()
	{
		if (OnCompletedIAP != null) {
			OnCompletedIAP ();
		}
	}

	public void BuyFail()
	{
		SoundManager.Instance.PlaySFX_EF(SoundType.UI_Wrong);
	}
}
