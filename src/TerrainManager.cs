using UnityEngine;

/// <summary>
/// Streams the terrain blocks of a run.
/// </summary>
public class TerrainManager : MonoBehaviour
{
	public static TerrainManager instance { get; private set; }

	/// <summary>
	/// The name of the level panel the pug is on.
	/// </summary>
	public string CurrentLevel { get; private set; }

	void Awake()
	{
		instance = this;
	}
}
