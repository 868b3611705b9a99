using UnityEngine;

/// <summary>
/// The notice shown over the title while the window is too narrow to play in; it is sized to
/// cover the view of the camera it is given.
/// </summary>
public class UnsnapNotice : MonoBehaviour
{
	public void Rescale(Camera viewCamera)
	{
		float height = viewCamera.orthographicSize * 2.0f;
		transform.localScale = new Vector3(height * viewCamera.aspect, height, 1.0f);
		Vector3 position = viewCamera.transform.position;
		position.z = transform.position.z;
		transform.position = position;
	}
}
