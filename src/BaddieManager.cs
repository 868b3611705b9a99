using UnityEngine;
using System.Collections.Generic;

//This script controls the spawning of baddies as well as keeping track of all of the spawned in Baddies
public class BaddieManager : MonoBehaviour, FrameUpdate
{
    private List<Baddie> m_activeBaddies = new List<Baddie>();
    public List<Baddie> activeBaddies
    {
        get
        {
            return m_activeBaddies;
        }
    }

	/// <summary>
	/// Only these six prefab types count as baddies; any new baddie type must be added here.
	/// </summary>
	public static bool IsBaddie(Prefabs typeToCheck)
	{
		if (typeToCheck == Prefabs.BushBaddie ||
		    typeToCheck == Prefabs.BenchBaddie ||
		    typeToCheck == Prefabs.TireBaddie ||
		    typeToCheck == Prefabs.ReverseTireBaddie ||
		    typeToCheck == Prefabs.CrateBaddie ||
		    typeToCheck == Prefabs.DeathBaddie)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    public void Init(Pug pug)
    {
		// Only the list is reset; baddies still in it are not destroyed here, so call
		// KillAllBaddies first if any remain.
		m_activeBaddies.Clear();
		m_activeBaddies = new List<Baddie>();
    }

    //Loop through our baddies and remove them if they're off screen
    public void FrameUpdate()
    {
        // Iterates backwards so RemoveAt inside KillBaddie does not skip the next element.
        for (int baddieIndex = (m_activeBaddies.Count - 1); baddieIndex >= 0; baddieIndex--)
        {
            // A baddie is removed once it is more than 1024 units left of the camera's left edge,
            // so it is well out of view before being destroyed.
            if (m_activeBaddies[baddieIndex].transform.position.x < (PugCamera.leftEdge - 1024f))
            {
                KillBaddie(baddieIndex);
            }
        }
    }

	public void Exit()
	{
		KillAllBaddies();
	}

	//Destroy all of our baddies and clear our list
	public void KillAllBaddies()
	{
		for (int baddieIndex = (m_activeBaddies.Count - 1); baddieIndex >= 0; baddieIndex--)
		{
			KillBaddie(baddieIndex);
		}

		m_activeBaddies.Clear();
	}

    //Create a new baddie at the provided position and store it in our list
    public void SpawnBaddie(Baddie newBornBaddie, Vector3 startPosition)
    {
        m_activeBaddies.Add((Baddie)Instantiate(newBornBaddie, startPosition, Quaternion.identity));
        m_activeBaddies[m_activeBaddies.Count - 1].transform.parent = transform;
        // Init runs after the parent is set, so TireBaddie records its start position from the
        // placed instance.
        m_activeBaddies[m_activeBaddies.Count - 1].Init();
    }

    public void KillBaddie(int n)
    {
        // Out-of-range indices, including -1 from IndexOf on an unknown baddie, are ignored.
        if (n >= 0 && n <= m_activeBaddies.Count - 1)
        {
            // Exit runs before Destroy so subclasses can unsubscribe from events while their
            // references are still valid.
            m_activeBaddies[n].Exit();
            Destroy(m_activeBaddies[n].gameObject);
            m_activeBaddies.RemoveAt(n);
        }
    }

    public void KillBaddie(Baddie deadBaddie)
    {
        int n = m_activeBaddies.IndexOf(deadBaddie);

        KillBaddie(n);
    }
}
