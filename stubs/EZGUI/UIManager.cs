// Stand-in for EZ GUI's UIManager: the one object that hands pointer input to the controls. It keeps its UI
// cameras (the main camera when none are set, as EZ GUI does) and records the fake touches that a controller
// sends; with no ray casting here, nothing is pressed by them, and the host taps a control through its
// IUIObject.OnInput.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	Vector3 m_fakeTouchPosition;
	bool m_fakeTouchDown;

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
		m_fakeTouchPosition = position;
		m_fakeTouchDown = true;
	}

	/// <summary>A controller's button came up with its cursor at this screen point.</summary>
	public void FakeKeyboardTouchEnded(Vector3 position)
	{
		m_fakeTouchPosition = position;
		m_fakeTouchDown = false;
	}
}
