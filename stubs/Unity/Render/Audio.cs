// Stand-in for UnityEngine.AudioClip and AudioSource: no sound; a source plays for its clip's length on the unscaled clock.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !isActiveAndEnabled) return false;
                return loop || Time.unscaledTime < m_StartedAt + clip.length;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            m_Playing = clip != null;
            m_StartedAt = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// Empty body: no sound plays and isPlaying does not change, while Unity plays the clip
        /// once, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop() { m_Playing = false; }
    }
}
