// Stand-in for EZ GUI's UIProgressBar: a bar filled from 0 to 1; it keeps the value and draws nothing.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
