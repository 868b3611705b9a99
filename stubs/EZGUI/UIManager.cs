// Stand-in for EZ GUI's UIManager: the one object that hands pointer input to the controls. It keeps its UI
// cameras (the main camera when none are set, as EZ GUI does); a controller's fake touch presses the control
// whose collider is under the point, through the first UI camera, and lifting it there taps the control. The host
// taps a control through its IUIObject.OnInput.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	IUIObject m_fakePressed;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = FindObjectOfType<UIManager>();
			return s_instance;
		}
	}

	void Awake()
	{
		s_instance = this;
		if (uiCameras == null || uiCameras.Length == 0)
			uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = Camera.main } };
	}

	/// <summary>A controller's button went down with its cursor at this screen point.</summary>
	public void FakeKeyboardTouchBegan(Vector3 position)
	{
		m_fakePressed = ControlAt(position);
		Send(m_fakePressed, POINTER_INFO.INPUT_EVENT.PRESS);
	}

	/// <summary>A controller's button came up with its cursor at this screen point.</summary>
	public void FakeKeyboardTouchEnded(Vector3 position)
	{
		IUIObject control = ControlAt(position);
		Send(m_fakePressed, POINTER_INFO.INPUT_EVENT.RELEASE);
		if (control != null && control == m_fakePressed)
			Send(control, POINTER_INFO.INPUT_EVENT.TAP);
		m_fakePressed = null;
	}

	/// <summary>The control whose collider is nearest under the screen point, or null.</summary>
	IUIObject ControlAt(Vector3 position)
	{
		Ray ray = uiCameras[0].camera.ScreenPointToRay(position);
		RaycastHit hit;
		if (!Physics.Raycast(ray.origin, ray.direction, out hit, float.MaxValue, ~0))
			return null;
		return hit.collider.GetComponent<IUIObject>();
	}

	static void Send(IUIObject control, POINTER_INFO.INPUT_EVENT evt)
	{
		if (control == null || (control is Object live && !live))
			return;
		POINTER_INFO ptr = new POINTER_INFO { evt = evt };
		control.OnInput(ref ptr);
	}
}
