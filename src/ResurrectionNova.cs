/*
 * Runs a half-second expanding halo that kills the baddies it covers. StartNova destroys smoke
 * left by the previous nova, finds the BaddieManager and shows the halo. Update grows the halo and
 * swaps each covered baddie for smoke, and EndNova then hides the halo and restores its scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResurrectionNova : MonoBehaviour 
{
	public float maxHaloScale = 500;
	public ParticleSystemSystem eraserSmokePrefab;
	public Transform haloTransform;

	List<ParticleSystemSystem> m_cloudsToDestroy;

	BaddieManager m_baddieManager;

	bool m_active;
	float m_elapsedTime;
	const float m_totalTime = 0.5f;
	Vector3 m_initialLocalScale;
	// Use this for initialization
	void Start () 
	{
		m_cloudsToDestroy = new List<ParticleSystemSystem>();
		m_initialLocalScale = haloTransform.localScale;
		haloTransform.GetComponent<Renderer>().enabled = false;
	}

	void Update () 
	{
		if(m_active && m_baddieManager != null)
		{
			// Growth is linear: with maxHaloScale at 500, the halo is 250 times its initial scale
			// at 0.25 s.
			haloTransform.localScale = m_initialLocalScale * maxHaloScale * m_elapsedTime / m_totalTime;
			m_elapsedTime += Time.deltaTime;

			// Counting down keeps the earlier indices valid if KillBaddie removes the entry from
			// activeBaddies.
			for(int i = m_baddieManager.activeBaddies.Count-1; i >= 0; --i)
			{
				Vector3 baddieButWith0Z = m_baddieManager.activeBaddies[i].transform.position;
				// Using the halo's z makes the bounds test depend only on x and y.
				baddieButWith0Z.z = haloTransform.position.z;

				if(haloTransform.GetComponent<Renderer>().bounds.Contains(baddieButWith0Z))
				{
					// Baddies more than half a screen width past the camera's right edge are
					// spared.
					if(baddieButWith0Z.x < PugCamera.rightEdge + PugCamera.width/2f)
					{

						ParticleSystemSystem psystem = GameObject.Instantiate(eraserSmokePrefab, m_baddieManager.activeBaddies[i].transform.position, Quaternion.identity) as ParticleSystemSystem;
						// Smoke objects stay in the scene until the next StartNova destroys them.
						m_cloudsToDestroy.Add(psystem);

						psystem.Play();
	
						m_baddieManager.KillBaddie(m_baddieManager.activeBaddies[i]);
					}
				}
			}

			if(m_elapsedTime >= m_totalTime)
			{
				EndNova();
			}

		}
	}



	public void StartNova()
	{
		for(int i = m_cloudsToDestroy.Count-1; i >= 0; --i)
		{
			GameObject.Destroy(m_cloudsToDestroy[i].gameObject);
		}

		m_cloudsToDestroy.Clear();


		m_baddieManager = GameObject.FindObjectOfType(typeof(BaddieManager)) as BaddieManager;
		m_active = true;

		haloTransform.GetComponent<Renderer>().enabled = true;
	}

	void EndNova()
	{
		m_elapsedTime = 0;
		m_active = false;
		haloTransform.GetComponent<Renderer>().enabled = false;

		haloTransform.localScale = m_initialLocalScale;
	}
}
