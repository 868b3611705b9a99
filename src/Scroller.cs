using UnityEngine;

/// <summary>
/// One parallax layer of the background: its panels stand side by side and the layer keeps up with
/// scrollSpeed of the camera's movement (1 keeps it fixed on screen, 0 fixed in the world). A panel
/// that falls behind the left edge of the view moves to the right end of the row, and a panel stays
/// hidden until the camera has travelled its startAppearingDistance.
/// </summary>
public class Scroller : MonoBehaviour
{
	public ScrollPanel[] panels;
	public float scrollSpeed = 0.5f;

	float m_lastCameraX;
	float m_distanceTravelled;

	static float cameraX
	{
		get { return PugCamera.leftEdge + 0.5f * PugCamera.width; }
	}

	public void Init()
	{
		m_lastCameraX = cameraX;
		m_distanceTravelled = 0;

		// Panels are centred on their pivots, laid out left to right from the layer's origin.
		float x = 0;
		for (int i = 0; i < panels.Length; ++i)
		{
			Vector3 position = panels[i].transform.localPosition;
			panels[i].panelIndex = i;
			panels[i].transform.localPosition = new Vector3(x + 0.5f * panels[i].width, position.y, position.z);
			x += panels[i].width;

			panels[i].isHidden = panels[i].startAppearingDistance > 0;
		}
	}

	public void FrameUpdate()
	{
		float moved = cameraX - m_lastCameraX;
		m_lastCameraX = cameraX;
		m_distanceTravelled += moved;

		transform.position += new Vector3(moved * scrollSpeed, 0, 0);

		for (int i = 0; i < panels.Length; ++i)
		{
			if (panels[i].isHidden && m_distanceTravelled >= panels[i].startAppearingDistance)
			{
				panels[i].isHidden = false;
			}

			if (panels[i].transform.position.x + 0.5f * panels[i].width < PugCamera.leftEdge)
			{
				ScrollPanel last = RightmostPanel();
				panels[i].transform.position = new Vector3(last.transform.position.x + 0.5f * (last.width + panels[i].width), panels[i].transform.position.y, panels[i].transform.position.z);
			}
		}
	}

	/// <summary>
	/// Nothing to release: the panels stay where they are.
	/// </summary>
	public void Exit()
	{
	}

	ScrollPanel RightmostPanel()
	{
		ScrollPanel rightmost = panels[0];
		for (int i = 1; i < panels.Length; ++i)
		{
			if (panels[i].transform.position.x > rightmost.transform.position.x)
			{
				rightmost = panels[i];
			}
		}
		return rightmost;
	}
}
