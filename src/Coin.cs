using UnityEngine;

/// <summary>
/// A coin to pick up: when the pug touches it, it counts for the run and goes back to its pool.
/// </summary>
public class Coin : TTPoolableBase
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Pug>() != null)
		{
			GameplayManager.instance.CoinCollected();
			Delete();
		}
	}
}
