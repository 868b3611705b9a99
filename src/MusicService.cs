using UnityEngine;

/// <summary>
/// Plays one music track at a time, looping, on its own audio source. Asking for the track that
/// is already on does not restart it. While disabled no track plays.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicService : MonoBehaviour
{
	private AudioSource m_source;
	private bool m_enabled = true;
	private bool m_paused;

	void Awake()
	{
		m_source = GetComponent<AudioSource>();
		m_source.loop = true;
	}

	/// <summary>
	/// Turning the music off stops the current track; turning it on starts nothing by itself.
	/// </summary>
	public bool Enabled
	{
		get { return m_enabled; }
		set
		{
			m_enabled = value;
			if (!m_enabled)
			{
				m_source.Stop();
				m_paused = false;
			}
		}
	}

	/// <summary>
	/// True while this track is the one on, also while it is paused.
	/// </summary>
	public bool IsPlaying(AudioClip music)
	{
		return music != null && m_source.clip == music && (m_source.isPlaying || m_paused);
	}

	public void PlayMusic(AudioClip music)
	{
		if (!m_enabled || IsPlaying(music))
		{
			return;
		}

		m_source.clip = music;
		m_source.Play();
		m_paused = false;
	}

	/// <summary>
	/// Stops the music only when the given track is the one on.
	/// </summary>
	public void StopMusic(AudioClip music)
	{
		if (m_source.clip == music)
		{
			m_source.Stop();
			m_paused = false;
		}
	}

	public void Pause(bool paused)
	{
		if (paused && m_source.isPlaying)
		{
			m_source.Pause();
			m_paused = true;
		}
		else if (!paused && m_paused)
		{
			m_source.UnPause();
			m_paused = false;
		}
	}
}
