using UnityEngine;

/// <summary>
/// A textured mesh on a list item, clipped with the item it is registered with.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class ClippableMeshView : MonoBehaviour
{
	/// <summary>
	/// Shows the mesh with this texture.
	/// </summary>
	public void UpdateTexture(Texture2D texture)
	{
		GetComponent<Renderer>().material.mainTexture = texture;
	}
}
