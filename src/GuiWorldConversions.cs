using UnityEngine;

/// <summary>
/// Moves points between the GUI camera's space and the world the main camera shows: a GUI point and
/// the world point it is drawn over have the same place on the screen.
/// </summary>
public static class GuiWorldConversions
{
	public static Vector3 GuiToWorld(Vector3 guiPosition)
	{
		return Camera.main.ScreenToWorldPoint(GuiAnchors.instance.GUICamera.WorldToScreenPoint(guiPosition));
	}

	public static Vector3 WorldToGui(Vector3 worldPosition)
	{
		return GuiAnchors.instance.GUICamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(worldPosition));
	}
}
