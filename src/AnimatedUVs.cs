using UnityEngine;

/// <summary>
/// Scrolls the renderer's texture at a steady rate, for streaks, glows and other moving effects;
/// pausing holds the texture where it is.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class AnimatedUVs : MonoBehaviour
{
	/// <summary>
	/// Texture widths and heights scrolled per second.
	/// </summary>
	public Vector2 uvAnimationRate = new Vector2(1f, 0f);

	Vector2 m_uvOffset;
	bool m_paused;

	public void Pause()
	{
		m_paused = true;
	}

	public void UnPause()
	{
		m_paused = false;
	}

	void LateUpdate()
	{
		if (m_paused)
		{
			return;
		}

		m_uvOffset = new Vector2(m_uvOffset.x + uvAnimationRate.x * Time.deltaTime, m_uvOffset.y + uvAnimationRate.y * Time.deltaTime);
		GetComponent<Renderer>().material.mainTextureOffset = m_uvOffset;
	}
}
