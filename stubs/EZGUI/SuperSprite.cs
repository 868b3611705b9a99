// Stand-in for SpriteManager 2's SuperSprite: one animation made of several packed sprites' animations. Their
// frames are not here, so every animation is blank: it plays for one second of engine time, then the
// completion delegate is called.
using UnityEngine;

public class SuperSprite : MonoBehaviour
{
	public delegate void AnimCompleteDelegate(SuperSprite sprite);

	const float BlankLength = 1f;

	AnimCompleteDelegate m_animCompleteDelegate;
	float m_timeLeft = -1f;

	public void PlayAnim(int index)
	{
		m_timeLeft = BlankLength;
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
	{
		m_animCompleteDelegate = del;
	}

	void Update()
	{
		if (m_timeLeft < 0f)
			return;
		m_timeLeft -= Time.deltaTime;
		if (m_timeLeft <= 0f)
		{
			m_timeLeft = -1f;
			if (m_animCompleteDelegate != null)
				m_animCompleteDelegate(this);
		}
	}
}
