using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives out the prefab of each Prefabs id, instances of it, and pooled instances of the kinds that
/// are pooled. A baddie is the prefab of its name in the scene data (its kind's component, collider,
/// body and parts). Every other prefab is built on first request as a plain object with what its kind
/// needs (a ground tile: TerrainTile and a tile-sized box collider on the ground layer; an art tile:
/// TileArt and a renderer; a pick-up: a pooled object with a trigger; a foreground mesh: a renderer).
/// Built prefabs are kept under an inactive holder, so they take no part in the scene until
/// instantiated.
/// </summary>
public class PrefabFactory : MonoBehaviour
{
	/// <summary>
	/// World units per tile side.
	/// </summary>
	const float TILESIZE = 128f;

	/// <summary>
	/// The material every built prefab draws with.
	/// </summary>
	public Material prefabMaterial;

	static PrefabFactory m_instance;
	public static PrefabFactory instance
	{
		get { return m_instance; }
	}

	Transform m_prefabHolder;
	Dictionary<Prefabs, GameObject> m_prefabs = new Dictionary<Prefabs, GameObject>();
	Dictionary<Prefabs, Queue<TTPoolableBase>> m_pools = new Dictionary<Prefabs, Queue<TTPoolableBase>>();

	void Awake()
	{
		m_instance = this;

		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		holder.transform.parent = transform;
		m_prefabHolder = holder.transform;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public GameObject GetPrefab(Prefabs type)
	{
		GameObject prefab;
		if (!m_prefabs.TryGetValue(type, out prefab))
		{
			prefab = BaddieManager.IsBaddie(type) ? (GameObject)Resources.Load(type.ToString(), typeof(GameObject)) : BuildPrefab(type);
			m_prefabs.Add(type, prefab);
		}
		return prefab;
	}

	public GameObject GetInstantiated(Prefabs type)
	{
		return (GameObject)Instantiate(GetPrefab(type));
	}

	/// <summary>
	/// A pooled instance's Poolable component, for the kinds that are pooled (the pick-ups); null for
	/// the others. Deleting the instance hands it back to the pool.
	/// </summary>
	public Component GetInstantiatedComponent(Prefabs type)
	{
		if (!IsPooled(type))
		{
			return null;
		}

		TTPoolableBase pooled;
		if (m_pools.ContainsKey(type) && m_pools[type].Count > 0)
		{
			pooled = m_pools[type].Dequeue();
			pooled.gameObject.SetActive(true);
		}
		else
		{
			pooled = GetInstantiated(type).GetComponent<TTPoolableBase>();
		}

		// Set afresh on every hand-out, so wrappers added by earlier users do not pile up.
		pooled.deletionDelegate = () => ReturnToPool(type, pooled);
		return pooled;
	}

	void ReturnToPool(Prefabs type, TTPoolableBase pooled)
	{
		pooled.gameObject.SetActive(false);

		if (!m_pools.ContainsKey(type))
		{
			m_pools.Add(type, new Queue<TTPoolableBase>());
		}

		m_pools[type].Enqueue(pooled);
	}

	static bool IsPooled(Prefabs type)
	{
		return type == Prefabs.Coin || type == Prefabs.Hoop;
	}

	GameObject BuildPrefab(Prefabs type)
	{
		GameObject prefab = new GameObject(type.ToString());
		prefab.transform.parent = m_prefabHolder;

		if (TerrainTile.isTile(type))
		{
			prefab.layer = Globals.GROUNDLAYER;
			prefab.AddComponent<TerrainTile>().Init(type, SurfaceDirection(type));
			prefab.AddComponent<BoxCollider>().size = TILESIZE * Vector3.one;
			prefab.AddComponent<Renderer>().sharedMaterial = prefabMaterial;
		}
		else if (TileArt.isTileArt(type))
		{
			prefab.AddComponent<TileArt>().Init(type);
			prefab.AddComponent<Renderer>().sharedMaterial = prefabMaterial;
		}
		else if (IsPooled(type))
		{
			prefab.AddComponent(type == Prefabs.Coin ? typeof(Coin) : typeof(Hoop));
			BoxCollider trigger = prefab.AddComponent<BoxCollider>();
			trigger.size = TILESIZE * Vector3.one;
			trigger.isTrigger = true;
			prefab.AddComponent<Renderer>().sharedMaterial = prefabMaterial;
		}
		else
		{
			prefab.AddComponent<Renderer>().sharedMaterial = prefabMaterial;
		}

		// Drawn with the environment skins' copy of the material, where they track it.
		TextureLoaderService.instance.LoadRendererMaterial(prefab.GetComponent<Renderer>());
		return prefab;
	}

	/// <summary>
	/// The slope tiles rise or fall one tile per tile; every other ground tile is flat.
	/// </summary>
	static Vector3 SurfaceDirection(Prefabs type)
	{
		switch (type)
		{
			case Prefabs.UpInOneTerrain:	return new Vector3(1f, 1f, 0f);
			case Prefabs.DownInOneTerrain:	return new Vector3(1f, -1f, 0f);
			default:						return Vector3.right;
		}
	}
}
