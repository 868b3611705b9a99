// Stand-in for SpriteManager 2's AutoSpriteBase (with SpriteBase's playback): a sprite with named animations.
// No frame is drawn: an animation plays for its length in engine time (Time.time). An animation asked for that
// the sprite was not given is a blank one, which lasts one second.
using UnityEngine;

public class AutoSpriteBase : SpriteRoot
{
	public UVAnimation[] animations;

	UVAnimation m_playing;
	float m_startedAt;

	public void PlayAnim(int index)
	{
		Play(animations != null && index >= 0 && index < animations.Length ? animations[index] : new UVAnimation());
	}

	public void PlayAnim(string name)
	{
		foreach (UVAnimation anim in animations ?? new UVAnimation[0])
		{
			if (anim.name == name)
			{
				Play(anim);
				return;
			}
		}
		Play(new UVAnimation { name = name });
	}

	public void StopAnim()
	{
		m_playing = null;
	}

	public bool IsAnimating()
	{
		if (m_playing != null && Time.time - m_startedAt >= m_playing.GetLength())
			m_playing = null;
		return m_playing != null;
	}

	void Play(UVAnimation anim)
	{
		m_playing = anim;
		m_startedAt = Time.time;
	}
}
