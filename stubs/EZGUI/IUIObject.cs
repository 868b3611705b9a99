// Stand-in for EZ GUI's IUIObject: what every control is to the UIManager and to a value-changed delegate.
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }

	/// <summary>Takes a pointer event; a tap calls the control's change delegate while it is enabled.</summary>
	void OnInput(ref POINTER_INFO ptr);
}
