using UnityEngine;

/// <summary>
/// The pencil hoop a buddy comes from: when the pug touches it, the run is told where it was and
/// it goes back to its pool.
/// </summary>
public class Hoop : TTPoolableBase
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Pug>() != null)
		{
			GameplayManager.instance.HoopTouched(transform.position);
			Delete();
		}
	}
}
