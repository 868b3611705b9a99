using UnityEngine;

//simple class that stores references to particleSystems that will be started or stopped
//at the same time. Used to avoid direct references between particle systems and classes that do not need to know about a class like particle system
public class ParticleSystemSystem : MonoBehaviour
{
	public ParticleSystem[] particleSystems;
			
	public void Play()
	{
		foreach (ParticleSystem system in particleSystems)
		{
			// Null entries in the array are skipped.
			if (system != null)
			{
				system.Play();
			}
		}
	}
	
	public void Stop()
	{
		foreach (ParticleSystem system in particleSystems)
		{
			if (system != null)
			{
				system.Stop();
			}
		}
	}
}
