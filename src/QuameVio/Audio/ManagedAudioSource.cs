using UnityEngine;

namespace QuameVio.Audio
{
    /// <summary>
    /// One voice of an AudioManager channel. A caller that keeps it can see whether its sound is
    /// still playing and stop it early; AudioManager reuses the voice once it is silent.
    /// </summary>
    public class ManagedAudioSource
    {
        internal readonly AudioSource m_source;

        internal ManagedAudioSource(AudioSource source)
        {
            m_source = source;
        }

        public bool isPlaying
        {
            get { return m_source.isPlaying; }
        }

        public void Stop()
        {
            m_source.Stop();
        }
    }
}
