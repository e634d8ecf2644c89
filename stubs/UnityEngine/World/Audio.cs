// Stand-in for Unity's AudioClip, AudioSource and AudioListener: playback state and clip time only, no sound.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_Length;

        public float length { get { return m_Length; } }

        // The clip keeps no sample data here; there is nothing to free.
        public bool UnloadAudioData() { return true; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    // Plays in unscaled frame time: a clip that is not looping stops playing once its length (over |pitch|) has passed.
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_StartedAt;
        [NonSerialized] float m_PausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;

        float Elapsed { get { return (m_Paused ? m_PausedAt : Time.unscaledTime) - m_StartedAt; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null || !isActiveAndEnabled)
                    return false;
                return loop || Elapsed * Math.Abs(pitch) < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartedAt = Time.unscaledTime;
        }

        public void Stop() { m_Playing = m_Paused = false; }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_PausedAt = Time.unscaledTime;
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_StartedAt += Time.unscaledTime - m_PausedAt;
                m_Paused = false;
            }
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        void OnDisable() { Stop(); }
    }
}
