// Stand-in for the Unity engine's ParticleSystem: it emits nothing and keeps only its playing state. A system
// here has no length of its own, so once played it plays for one second of engine time (Time.time), then stops.
namespace UnityEngine
{
	[RequireComponent(typeof(Renderer))]
	public sealed class ParticleSystem : Component
	{
		const float BlankDuration = 1f;

		bool m_playing;
		bool m_paused;
		float m_time;
		float m_syncedAt;

		public float duration
		{
			get { return BlankDuration; }
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				return m_playing && !m_paused;
			}
		}

		/// <summary>Seconds into the playback.</summary>
		public float time
		{
			get
			{
				Sync();
				return m_time;
			}
			set
			{
				Sync();
				m_time = Mathf.Clamp(value, 0f, duration);
			}
		}

		/// <summary>Starts from the beginning when stopped, goes on when paused, and keeps going when playing.</summary>
		public void Play()
		{
			Sync();
			if (!m_playing)
				m_time = 0f;
			m_playing = true;
			m_paused = false;
		}

		public void Pause()
		{
			Sync();
			if (m_playing)
				m_paused = true;
		}

		public void Stop()
		{
			Sync();
			m_playing = false;
			m_paused = false;
		}

		/// <summary>Removes the live particles; none are simulated here, so the playing state is all there is.</summary>
		public void Clear()
		{
		}

		/// <summary>Moves the playback on by the engine time gone since the last look, and stops it at its end.</summary>
		void Sync()
		{
			if (m_playing && !m_paused)
			{
				m_time += Time.time - m_syncedAt;
				if (m_time >= duration)
				{
					m_time = duration;
					m_playing = false;
				}
			}
			m_syncedAt = Time.time;
		}
	}
}
