using UnityEngine;

/// <summary>
/// A drawn tile with no collider: the art laid over and between the ground tiles.
/// </summary>
public class TileArt : MonoBehaviour
{
	const Prefabs FIRSTART = (Prefabs)60;
	const Prefabs LASTART = (Prefabs)119;

	[SerializeField]
	Prefabs m_artType;

	/// <summary>
	/// Art tiles are the prefab ids 60 to 119.
	/// </summary>
	public static bool isTileArt(Prefabs type)
	{
		return type >= FIRSTART && type <= LASTART;
	}

	public Prefabs artType
	{
		get { return m_artType; }
	}

	/// <summary>
	/// Sets what the art tile is; PrefabFactory calls it once on the prefab it builds.
	/// </summary>
	public void Init(Prefabs type)
	{
		m_artType = type;
	}
}
