// Stand-in for EZ GUI's UISlider: a value from 0 to 1 set by a knob; it keeps the value and draws nothing.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	/// <summary>The value the slider starts at.</summary>
	public float defaultValue;

	float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}

	protected virtual void Start()
	{
		Value = defaultValue;
	}
}
