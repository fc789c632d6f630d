// Stand-in for the Unity engine: audio (AudioSource, AudioClip). Silent; playback state follows the stand-in Time and the clip's length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// length and frequency can be set here, while in Unity both are read-only and come from
        /// the loaded audio data.
        /// </summary>
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_PausedAt;
        private float m_PendingOffset;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }

        /// <summary>
        /// Playback position here advances with Time.time and ignores pitch, whereas Unity plays a
        /// clip pitch times as fast, so at pitch 2 a 4-second clip ends after 2 seconds there.
        /// </summary>
        private float Elapsed { get { return (m_Paused ? m_PausedAt : Time.time) - m_StartTime; } }
        private float ClipLength { get { return clip != null ? clip.length : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null) return false;
                float elapsed = Elapsed;
                return elapsed >= 0f && (loop || elapsed < ClipLength);
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing) return m_PendingOffset;
                float elapsed = Elapsed;
                if (elapsed <= 0f) return 0f;
                if (loop && ClipLength > 0f) return elapsed % ClipLength;
                return Mathf.Min(elapsed, ClipLength);
            }
            set
            {
                if (m_Playing) m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value;
                else m_PendingOffset = value;
            }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            m_StartTime = Time.time + delay - m_PendingOffset;
            m_PendingOffset = 0f;
            m_Playing = true;
            m_Paused = false;
        }

        /// <summary>
        /// Both PlayOneShot overloads do nothing here, whereas Unity plays the given clip once,
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop()
        {
            m_Playing = false;
            m_PendingOffset = 0f;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedAt = Time.time;
            m_Paused = true;
        }
    }
}
