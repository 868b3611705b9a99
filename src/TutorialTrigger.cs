using UnityEngine;

/// <summary>
/// A power-up's first-use tutorial (how the magnet or the balloon works), shown on the GUI over
/// the run for a few seconds, then removed.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
	public float displayTime = 3f;

	/// <summary>
	/// Hangs the tutorial at the centre of the screen, hidden until it is displayed.
	/// </summary>
	public void Init()
	{
		transform.parent = GuiAnchors.instance.center;
		transform.localPosition = Vector3.zero;
		Show(false);
	}

	public void DisplayTutorial()
	{
		Show(true);
		Destroy(gameObject, displayTime);
	}

	void Show(bool shown)
	{
		foreach (Renderer sign in GetComponentsInChildren<Renderer>())
		{
			sign.enabled = shown;
		}
	}
}
