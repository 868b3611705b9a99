// Stand-in for EZ GUI's UIButton3D: a button made of a 3D object. It keeps its change delegate and whether it
// is enabled, and draws nothing; a tap (OnInput with a TAP event, as EZ GUI's UIManager sends it) calls the
// change delegate while the control is enabled.
using UnityEngine;

public class UIButton3D : MonoBehaviour, IUIObject
{
	protected EZValueChangedDelegate changeDelegate;

	/// <summary>The text shown on the button.</summary>
	public SpriteText spriteText;

	public virtual bool controlIsEnabled { get; set; } = true;

	/// <summary>Sets the one delegate called when the button is tapped (null for none).</summary>
	public virtual void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	/// <summary>EZ GUI hooks the control up to its UIManager here; input comes to OnInput directly in this stand-in.</summary>
	public virtual void OnEnable()
	{
	}

	/// <summary>EZ GUI lets go of the control's pointer here; there is no pointer state to drop in this stand-in.</summary>
	public virtual void OnDisable()
	{
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (controlIsEnabled && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && changeDelegate != null)
			changeDelegate(this);
	}
}
