using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the art tiles by type, as TileFactory does the ground tiles.
/// </summary>
public class TileArtFactory : MonoBehaviour
{
	static private TileArtFactory m_instance;
	static public TileArtFactory instance
	{
		get { return m_instance; }
	}

	private Dictionary<Prefabs, Queue<TileArt>> m_tilePool;

	private void Awake()
	{
		m_tilePool = new Dictionary<Prefabs, Queue<TileArt>>();
		m_instance = this;
	}

	/// <summary>
	/// A pooled art tile of the type if one has been returned, else a new one from its prefab; null
	/// when the prefab carries no TileArt.
	/// </summary>
	public TileArt GetTile(Prefabs type)
	{
		if (m_tilePool.ContainsKey(type) && m_tilePool[type].Count > 0)
		{
			return m_tilePool[type].Dequeue();
		}

		GameObject newTile = (GameObject)Instantiate(PrefabFactory.instance.GetPrefab(type));
		TileArt newTileArt = newTile.GetComponent<TileArt>();

		if (newTileArt == null)
		{
			return null;
		}

		newTileArt.transform.parent = transform;

		return newTileArt;
	}

	public void ReturnTileToPool(TileArt tileToPutInPool)
	{
		if (!m_tilePool.ContainsKey(tileToPutInPool.artType))
		{
			m_tilePool.Add(tileToPutInPool.artType, new Queue<TileArt>());
		}

		m_tilePool[tileToPutInPool.artType].Enqueue(tileToPutInPool);
	}

	private void OnDestroy()
	{
		m_instance = null;
	}
}
