using UnityEngine;

/// <summary>
/// Base of a 2D picture animated from images in Resources: the subclass starts, steps and ends
/// it, and names the animation it plays when none other is chosen.
/// </summary>
public abstract class Resource2DAnimationObject : MonoBehaviour
{
	protected abstract void Init();

	protected abstract void FrameUpdate();

	protected abstract void DeInit();

	protected abstract string DefaultAnimnation();
}
