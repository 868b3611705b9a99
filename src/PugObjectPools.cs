using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the scenery stamps by type. A stamp is an empty object carrying the type's mesh from
/// PrefabFactory; deleting it hides it and keeps it for the next request of that type.
/// </summary>
public class PugObjectPools : MonoBehaviour
{
	Dictionary<StampType, Queue<Stamp>> m_stampPool = new Dictionary<StampType, Queue<Stamp>>();

	/// <summary>
	/// A stamp of the type, shown; null when the type has no mesh.
	/// </summary>
	public Stamp GetStamp(StampType type)
	{
		Stamp stamp;

		if (m_stampPool.ContainsKey(type) && m_stampPool[type].Count > 0)
		{
			stamp = m_stampPool[type].Dequeue();
			stamp.gameObject.SetActive(true);
		}
		else
		{
			GameObject meshGameObject = Stamp.InstantiateMeshFromPrefabFactory(type);
			if (meshGameObject == null)
			{
				return null;
			}

			stamp = (new GameObject(type.ToString())).AddComponent<Stamp>();
			stamp.transform.parent = transform;
			meshGameObject.transform.parent = stamp.transform;
			meshGameObject.transform.localPosition = Vector3.zero;
			stamp.meshGameObject = meshGameObject;
		}

		// Set afresh on every hand-out, so wrappers added by earlier users do not pile up.
		stamp.deletionDelegate = () => ReturnStamp(type, stamp);
		return stamp;
	}

	void ReturnStamp(StampType type, Stamp stamp)
	{
		stamp.gameObject.SetActive(false);

		if (!m_stampPool.ContainsKey(type))
		{
			m_stampPool.Add(type, new Queue<Stamp>());
		}

		m_stampPool[type].Enqueue(stamp);
	}
}
