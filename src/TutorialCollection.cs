using UnityEngine;

/// <summary>
/// The tutorial signs placed with a level's stamps: shown when the level's block starts, removed
/// with it.
/// </summary>
public class TutorialCollection : MonoBehaviour
{
	public void Init()
	{
		foreach (Renderer sign in GetComponentsInChildren<Renderer>())
		{
			sign.enabled = true;
		}
	}

	public void Exit()
	{
		Destroy(gameObject);
	}
}
