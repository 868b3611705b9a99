/*
 * Keeps per-type queues of reusable TerrainTile objects behind a static instance set in Awake and
 * cleared in OnDestroy. GetTile hands back the oldest pooled tile of a type, or instantiates a new
 * one from PrefabFactory parented under the factory. ReturnTileToPool queues a tile under its
 * terrainType, and Reset parks every pooled tile at a far-off hiding position while leaving it in
 * its queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileFactory : MonoBehaviour
{
	static private TileFactory m_instance;
	static public TileFactory instance
	{
		get { return m_instance; }
	}

    private Vector3 m_hidingPosition;
	private Dictionary<Prefabs, Queue<TerrainTile>> m_tilePool;

	private void Awake()
	{
		m_tilePool = new Dictionary<Prefabs, Queue<TerrainTile>>();
        m_hidingPosition = new Vector3(-9999f, -9999f, -9999f);
		m_instance = this;
    }

	public TerrainTile GetTile(Prefabs type)
	{
        if (!TerrainTile.isTile(type))
        {
			return null;
        }

		// Pooled tiles come back as they were left; positioning is the caller's job.
		if (m_tilePool.ContainsKey(type) && m_tilePool[type].Count > 0)
		{
			return m_tilePool[type].Dequeue();
		}

        GameObject newTile = (GameObject)Instantiate(PrefabFactory.instance.GetPrefab(type));
        TerrainTile newTerrainTile = newTile.GetComponent<TerrainTile>();

        if (newTerrainTile == null)
        {
			return null;
        }

        newTerrainTile.transform.parent = transform;

		return newTerrainTile;
	}

	public void ReturnTileToPool(TerrainTile tileToPutInPool)
	{
		if (!m_tilePool.ContainsKey(tileToPutInPool.terrainType))
		{
			m_tilePool.Add(tileToPutInPool.terrainType, new Queue<TerrainTile>());
		}

		m_tilePool[tileToPutInPool.terrainType].Enqueue(tileToPutInPool);
	}

	public void Reset()
	{
		foreach (KeyValuePair<Prefabs, Queue<TerrainTile>> pair in m_tilePool)
		{
			foreach (TerrainTile tile in pair.Value)
			{
                tile.transform.position = m_hidingPosition;
			}
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}
}
