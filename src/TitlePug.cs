using UnityEngine;
using SmoothMoves;

/// <summary>
/// The pug that walks on and off the title and credits screens, in the current costume: it plays a
/// clip of its bone animation and slides its local position to a target over the given seconds.
/// </summary>
public class TitlePug : MonoBehaviour
{
	private Vector3 m_moveFrom;
	private Vector3 m_moveTarget;
	private float m_moveDuration;
	private float m_moveTime;
	private bool m_moving;

	/// <summary>
	/// The pug is dressed in the current costume as it is created.
	/// </summary>
	void Awake()
	{
		GetComponent<PugSMAnimConfiger>().Config();
	}

	public void Play(string clipName)
	{
		GetComponentInChildren<BoneAnimation>().Play(clipName);
	}

	/// <summary>
	/// Starts a straight move from where the pug is now; a new call replaces the one under way.
	/// </summary>
	public void MoveTo(Vector3 target, float seconds)
	{
		m_moveFrom = transform.localPosition;
		m_moveTarget = target;
		m_moveDuration = seconds;
		m_moveTime = 0.0f;
		m_moving = true;
	}

	void Update()
	{
		if (m_moving)
		{
			m_moveTime += Time.deltaTime;
			if (m_moveTime >= m_moveDuration)
			{
				transform.localPosition = m_moveTarget;
				m_moving = false;
			}
			else
			{
				transform.localPosition = Vector3.Lerp(m_moveFrom, m_moveTarget, m_moveTime / m_moveDuration);
			}
		}
	}
}
