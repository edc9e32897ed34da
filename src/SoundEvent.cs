/*
 * Sound and music toggle buttons backed by PlayerPrefs, where a stored 0 means on and 1 means off.
 * OnEnable loads the sprites from SoundManager and applies the saved state. Each click flips the
 * stored value, saves it and sets the matching volume to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ToggleButton {
	public Image button;
	public Sprite on;
	public Sprite off;

	/// <summary>
	/// true selects the on sprite, false the off sprite.
	/// </summary>
	public void IsOn (bool state) {
		if (state) {
			button.sprite = on;
		} else {
			button.sprite = off;
		}
	}
}

public class SoundEvent : MonoBehaviour {
	private const string Key_Sound = "Sound";
	private const string Key_Music = "Music";
	
	public ToggleButton music;
	public ToggleButton sound;

	void OnEnable() {
		// The sprites have to be assigned before CheckToggle uses them.
		GetData();
		CheckToggle();
	}

	void Start() {

	}

	void GetData () {
		music.on = TSingleton<SoundManager>.Instance.spr_MusicOn;
		music.off = TSingleton<SoundManager>.Instance.spr_MusicOff;
		sound.on = TSingleton<SoundManager>.Instance.spr_SoundOn;
		sound.off = TSingleton<SoundManager>.Instance.spr_SoundOff;
	}
	
	public void CheckToggle() {
		// GetInt returns 0 for an unsaved key, so a fresh install starts with both sound and music
		// on.
		int check_sound = PlayerPrefs.GetInt(Key_Sound);
		int check_music = PlayerPrefs.GetInt(Key_Music);
		
		sound.IsOn(check_sound <= 0);
		music.IsOn(check_music <= 0);
		
		TSingleton<SoundManager>.Instance.SetSoundVolume(check_sound <= 0 ? 1 : 0, TypeAudio.Effect);
		TSingleton<SoundManager>.Instance.SetSoundVolume(check_music <= 0 ? 1 : 0, TypeAudio.BGM);
	}
	
	private void ToggleClick(string key, ToggleButton toggle, TypeAudio type) {
		TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);

		int value = PlayerPrefs.GetInt(key);
		// Any non-zero stored value flips back to 0.
		if (value == 0) {
			value = 1;
		}
		else {
			value = 0;
		}
		
		toggle.IsOn(value <= 0);
		PlayerPrefs.SetInt(key + "", value);
		TSingleton<SoundManager>.Instance.SetSoundVolume(value <= 0 ? 1 : 0, type);
	}
	
	public void SetMusic() {
		ToggleClick(Key_Music, music, TypeAudio.BGM);
	}

	public void SetSound() {
		ToggleClick(Key_Sound, sound, TypeAudio.Effect);
	}
}
