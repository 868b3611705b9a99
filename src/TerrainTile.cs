using UnityEngine;

/// <summary>
/// A ground tile: a tile-sized collider on the ground layer that the pug runs on. It knows the
/// prefab it was built from, which is its pool key in TileFactory, and the direction of its surface.
/// </summary>
public class TerrainTile : MonoBehaviour
{
	const Prefabs FIRSTTILE = Prefabs.FlatTerrain;
	const Prefabs LASTTILE = Prefabs.DownInOneTerrain;

	[SerializeField]
	Prefabs m_terrainType;
	[SerializeField]
	Vector3 m_slope = Vector3.right;

	/// <summary>
	/// Ground tiles are the prefab ids 0 to 12.
	/// </summary>
	public static bool isTile(Prefabs type)
	{
		return type >= FIRSTTILE && type <= LASTTILE;
	}

	public Prefabs terrainType
	{
		get { return m_terrainType; }
	}

	/// <summary>
	/// The unit direction along the surface, left to right; y below 0 is downhill.
	/// </summary>
	public Vector3 slope
	{
		get { return m_slope; }
	}

	/// <summary>
	/// Sets what the tile is; PrefabFactory calls it once on the prefab it builds.
	/// </summary>
	public void Init(Prefabs type, Vector3 surfaceDirection)
	{
		m_terrainType = type;
		m_slope = surfaceDirection.normalized;
	}
}
