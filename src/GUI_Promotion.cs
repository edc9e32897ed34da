/*
 * Popup that advertises another app. Show switches to the shop state, opens the popup and
 * downloads a banner image in a coroutine. Btn_Play opens the store page and then closes the popup
 * through Btn_Exit, which restores the map state and stops any download still running. isShowing
 * keeps a second Show call from restarting the popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Promotion : Popup {
	public Image img_Banner;

	public bool isShowing;
	WWW www;

	string Url_App = "market://details?id=com.example.promogame&referrer=utm_source%3Dpromoshare%26utm_medium%3Dpromomap";
	string Url_Banner = "http://promo.example/images/promo_feature.jpg";

	public void Show () {
		if (isShowing) return;
		isShowing = true;

		TSingleton<GameManager>.Instance.SetState(GameState.Shop);
		ShowPopup();

		StartCoroutine(LoadImageUrl(Url_Banner));
	}

	public void Btn_Exit () {
		isShowing = false;
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
		TSingleton<GameManager>.Instance.SetState(GameState.Map);
		Disable();
		HidePopup();
	}

	public void Btn_Play () {
		Application.OpenURL(Url_App);
		Btn_Exit();
	}

	IEnumerator LoadImageUrl(string url) {
		img_Banner.gameObject.SetActive(false);
		www = new WWW(url);
		// Waits until the request finishes before the texture is read.
		yield return www;

		try {

		    // Any exception while building the sprite is swallowed, so the banner stays hidden.
		    var tex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
		    www.LoadImageIntoTexture(tex);
		    var rec = new Rect(0, 0, tex.width, tex.height);
			// Pivot at the centre, 100 pixels per unit.
			img_Banner.sprite = Sprite.Create(tex, rec, new Vector2(0.5f,0.5f),100);
		    img_Banner.gameObject.SetActive(true);

		} catch (Exception) {
		}

		www.Dispose();
		www = null;
	}

	void Disable() {
		// Stopping coroutines first means LoadImageUrl cannot resume and use www after it is
		// disposed here.
		StopAllCoroutines();
		if (www != null) www.Dispose();
	}
}
