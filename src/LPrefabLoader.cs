using UnityEngine;

/// <summary>
/// A piece of art loaded for the current language, such as the loading image; it can be hidden.
/// </summary>
public class LPrefabLoader : MonoBehaviour
{
	public void Hide(bool hide)
	{
		foreach (Renderer part in GetComponentsInChildren<Renderer>(true))
		{
			part.enabled = !hide;
		}
	}
}
