// Stand-in for the Unity engine's AudioSource: keeps its clip and its play state in real time (playing for
// the clip's length, or until stopped when looping, paused time not counted) and sounds nothing.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool m_started;
		bool m_paused;
		float m_startedAt;
		float m_pausedAt;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		float Elapsed
		{
			get { return (m_paused ? m_pausedAt : Time.realtimeSinceStartup) - m_startedAt; }
		}

		/// <summary>True from Play until the clip ends (never, when looping) or Stop; false while paused.</summary>
		public bool isPlaying
		{
			get { return m_started && !m_paused && clip != null && (loop || Elapsed < clip.length); }
		}

		/// <summary>The playback position in seconds.</summary>
		public float time
		{
			get
			{
				if (!m_started || clip == null)
					return 0f;
				return loop ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length);
			}
		}

		public void Play()
		{
			m_started = clip != null;
			m_paused = false;
			m_startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_started = false;
			m_paused = false;
		}

		public void Pause()
		{
			if (m_started && !m_paused)
			{
				m_paused = true;
				m_pausedAt = Time.realtimeSinceStartup;
			}
		}

		public void UnPause()
		{
			if (m_paused)
			{
				m_paused = false;
				m_startedAt += Time.realtimeSinceStartup - m_pausedAt;
			}
		}
	}
}
