// Stand-in for EZ GUI's AutoSpriteControlBase: a control drawn as a sprite. It keeps its change delegate and
// whether it is enabled; a tap (OnInput with a TAP event) calls the delegate while the control is enabled.
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	protected EZValueChangedDelegate changeDelegate;

	public virtual bool controlIsEnabled { get; set; } = true;

	/// <summary>Sets the one delegate called when the control is tapped or its value changes (null for none).</summary>
	public virtual void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (controlIsEnabled && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && changeDelegate != null)
			changeDelegate(this);
	}
}
