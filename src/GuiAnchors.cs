using UnityEngine;

/// <summary>
/// The GUI camera and the anchors the screens hang their parts on: the center, the middle of the
/// left edge and the middle of the top edge of the screen.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GuiAnchors : MonoBehaviour
{
	public static GuiAnchors instance { get; private set; }

	public Transform center;
	public Transform centerLeft;
	public Transform topCenter;

	public Camera GUICamera
	{
		get { return GetComponent<Camera>(); }
	}

	void Awake()
	{
		instance = this;
		center.localPosition = Vector3.zero;
		centerLeft.localPosition = new Vector3(-Screen.width / 2, 0f, 0f);
		topCenter.localPosition = new Vector3(0f, Screen.height / 2, 0f);
	}
}
