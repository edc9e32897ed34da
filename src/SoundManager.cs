/*
 * Plays music and effects through two AudioSources, which Init adds if they are not assigned.
 * Update starts a random BGMs track whenever nothing is playing, and OffBGM fades the music out.
 * The single-type PlaySFX_EF is rate-limited by soundsPlaying, a list of per-type end times. Start
 * applies the on/off settings stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;


public enum ModeSound
{
    On = 0,
    Off = 1,
}

public class SoundManager : TSingleton<SoundManager>
{
    public AudioSource Background;
    public AudioSource Effect;

    public AudioClip[] BGMs;
    public Sound[] sounds;

    public Sprite spr_MusicOn;
    public Sprite spr_MusicOff;
    public Sprite spr_SoundOn;
    public Sprite spr_SoundOff;

    private int mIndexSound;

    public AudioClip[] voices;

    public List<SoundPlayed> soundsPlaying = new List<SoundPlayed>();
    /// <summary>
    /// CheckLimitSoundPlay allows at most this many live entries of one type.
    /// </summary>
    private int maxSoundPlaying = 3;
    private float coefClip = 0.5f;

    public void Play_Voices()
    {
        Effect.PlayOneShot(voices[Random.Range(0 , voices.Length)]);
    }

    /// <summary>
    /// Drops entries whose end time has passed and counts the live ones of the same type. If that
    /// count is below maxSoundPlaying, it records a new entry and returns true. Example: a 2 s clip
    /// played at time 10 with coefClip 0.5 counts until time 11.
    /// </summary>
    public bool CheckLimitSoundPlay(SoundType type)
    {
        float time = Time.time;

        int totalSound = 0;
        for (int i = 0 ; i < soundsPlaying.Count ; i++)
        {
            if (time >= soundsPlaying[i].time)
            {
                soundsPlaying.RemoveAt(i);
                // Steps back after a removal so the item that shifted into index i is not skipped.
                i--;
            }
            else
            {
                if (type == soundsPlaying[i].type)
                {
                    totalSound++;
                }
            }
        }

        if (totalSound < maxSoundPlaying)
        {
            SoundPlayed item = new SoundPlayed();
            item.type = type;
            item.time = Time.time + GetSoundByType(type, sounds).length * coefClip;
            soundsPlaying.Add(item);
            return true;
        }
        return false;
    }

    private AudioClip GetSoundByType(SoundType type, Sound[] _Clips)
    {
        foreach (var item in _Clips)
        {
            if (item.type == type) return item.clip;
        }
        
        return null;
    }

    private bool isStopBGM;
    private float timeOff;
    private float countTime;
    private float currentVolume;

    private float m_volume = 1;
    private void Init()
    {
        if (Background == null)
        {
            Background = this.gameObject.AddComponent<AudioSource>();
        }

        // Without looping, the first random track can end, and Update then picks another.
        Background.loop = false;

        if (Effect == null)
        {
            Effect = this.gameObject.AddComponent<AudioSource>();
        }

        PlayRandomBGM();
    }

    private void PlayRandomBGM()
    {
        Background.clip = BGMs[Random.Range(0, BGMs.Length)];
        Background.Play();
    }

    public void PlaySFX_EF(SoundType type)
    {
        if (CheckLimitSoundPlay(type))
            Effect.PlayOneShot(GetSoundByType(type, sounds), m_volume);
    }

    public void PlaySFX_EF(SoundType[] types)
    {
        Effect.PlayOneShot(GetSoundByType(types[Random.Range(0, types.Length)], sounds), m_volume);
    }

    public void PlaySFXRandom(SoundType type1, SoundType type2)
    {
        // Random.Range(0, 2) returns 0 or 1, so each type has even odds.
        if (Random.Range(0, 2) > 0)
        {
            Effect.PlayOneShot(GetSoundByType(type1, sounds), m_volume);
        }
        else
        {
            Effect.PlayOneShot(GetSoundByType(type2, sounds), m_volume);
        }
    }

    public void PlaySFX_EF(AudioClip clip)
    {
        Effect.PlayOneShot(clip);
    }

    public void StopSFX_SE()
    {
        Effect.Stop();
    }

    public void PlaySFX_BGM(SoundType type, bool isloop = true)
    {
        Background.clip = GetSoundByType(type, sounds);
        Background.Play();
        Background.loop = isloop;
        isStopBGM = false;
        // A stored Music value of zero or less means music is on, so the volume goes back to 1; a
        // key that was never set reads as 0.
        var vol_on = PlayerPrefs.GetInt("Music");
        if (vol_on <= 0) SetSoundVolume(1, TypeAudio.BGM);
    }

    void Start()
    {
        Init();
        CheckOn();
    }

    private void CheckOn()
    {
        var soundOn = PlayerPrefs.GetInt("Sound");
        var musicOn = PlayerPrefs.GetInt("Music");
        // For both keys, a value of 0 or less means on (volume 1), and anything higher means off
        // (volume 0).
        SetSoundVolume(musicOn <= 0 ? 1 : 0, TypeAudio.BGM);

        SetSoundVolume(soundOn <= 0 ? 1 : 0, TypeAudio.Effect);
    }

    public void SetSoundVolume(float value, TypeAudio type)
    {
        value = value < 0 ? 0 : value;
        value = value > 1 ? 1 : value;
        if (type == TypeAudio.BGM)
        {
            Background.volume = value;
        }
        else
        {
            Effect.volume = value;
        }
    }

    /// <summary>
    /// Starts a linear fade of the music from its current volume to zero over time seconds, which
    /// Update drives. If the music is already silent, no fade starts.
    /// </summary>
    public void OffBGM(float time)
    {
        currentVolume = Background.volume;
        if (currentVolume <= 0)
        {
            isStopBGM = false;
            return;
        }
        isStopBGM = true;
        timeOff = time;
        countTime = timeOff;
    }

    void Update()
    {
        if (isStopBGM)
        {
            countTime -= Time.deltaTime;
            if (countTime <= 0)
            {
                isStopBGM = false;
                SetSoundVolume(0, TypeAudio.BGM);
                return;
            }
            else
            {
                // Example: with volume 1 and time 2, after 0.5 s countTime is 1.5, so the volume
                // is 0.75.
                Background.volume = (currentVolume * countTime) / (timeOff);
            }
        }

        // This also replaces a track set by PlaySFX_BGM once that track stops.
        if (Background.clip == null || !Background.isPlaying)
        {
            PlayRandomBGM();
        }
    }
}
