using UnityEngine;

/// <summary>
/// A MonoBehaviour that can be pooled: Delete hands it back through deletionDelegate, or destroys it
/// when no pool gave it out.
/// </summary>
public class TTPoolableBase : MonoBehaviour, QuameVio.ObjectLifecycle.Poolable
{
	public System.Action deletionDelegate { get; set; }

	public void Delete()
	{
		if (deletionDelegate != null)
		{
			deletionDelegate();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
