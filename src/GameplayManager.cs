using UnityEngine;

/// <summary>
/// The scene root of a run.
/// </summary>
public class GameplayManager : MonoBehaviour
{
	public static GameplayManager instance { get; private set; }

	public bool isPaused { get; private set; }

	void Awake()
	{
		instance = this;
	}
}
