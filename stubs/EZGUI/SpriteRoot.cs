// Stand-in for SpriteManager 2's SpriteRoot: a sprite's size, the camera it is drawn for and whether it is
// hidden (its renderer off); nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;

	Camera m_renderCamera;

	public Camera RenderCamera
	{
		get { return m_renderCamera; }
		set { m_renderCamera = value; }
	}

	public virtual void Hide(bool tf)
	{
		GetComponent<Renderer>().enabled = !tf;
	}
}
