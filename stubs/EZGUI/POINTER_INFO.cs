// Stand-in for EZ GUI's POINTER_INFO: one pointer event that the UIManager hands to a control's OnInput.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		RELEASE,
		TAP
	}

	public INPUT_EVENT evt;
}
