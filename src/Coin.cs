using UnityEngine;

/// <summary>
/// A coin to pick up: when the pug touches it, it counts for the run and goes back to its pool.
/// Once a magnet buddy's field reaches it, it flies to the pug.
/// </summary>
public class Coin : TTPoolableBase
{
	/// <summary>
	/// How fast a magnetised coin flies to the pug, in units a second: faster than the pug ever
	/// runs (the boy's dash is 4.5 times run speed).
	/// </summary>
	const float MAGNETSPEED = 8000f;

	Transform m_magnetTarget;

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Pug>() != null)
		{
			GameplayManager.instance.CoinCollected();
			Delete();
		}
		else if (other.GetComponent<MagnetBuddy>() != null)
		{
			m_magnetTarget = GameplayManager.instance.pug.transform;
		}
	}

	void Update()
	{
		if (m_magnetTarget != null)
		{
			transform.position = Vector3.MoveTowards(transform.position, m_magnetTarget.position, MAGNETSPEED * Time.deltaTime);
		}
	}

	/// <summary>
	/// Back in its pool, the coin forgets the magnet.
	/// </summary>
	void OnDisable()
	{
		m_magnetTarget = null;
	}
}
