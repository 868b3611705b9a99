/*
 * Plays a resurrection flash: Play starts sparkles and a sound, and Update grows the sun rays,
 * holds them until totalTime has passed, then shrinks them and stops the sparkles.
 */
using UnityEngine;

public class ResurrectionEffect : MonoBehaviour 
{
	public float totalTime;

	public ParticleSystem sparkleEffect;
	public Transform sunRays;

	public float timeToScaleSunRays;
	float m_elapsedSunRayScaleTime;

	float m_elapsedTime = 0;
	bool m_isPlaying = false;

	public void Play()
	{
		m_isPlaying = true;
		m_elapsedTime = 0;
		m_elapsedSunRayScaleTime = 0;
		sparkleEffect.Play();

		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.BOY_ON);
	}

	void Stop()
	{
	}
	
	
	void Update () 
	{
		if(!m_isPlaying)
		{
			return;
		}
		if(m_elapsedTime <= totalTime)
		{
			sunRays.localScale = Interpolate.EaseOutExpo(0, 1, m_elapsedSunRayScaleTime, timeToScaleSunRays) * Vector3.one;
			
			// The scale time stops rising at timeToScaleSunRays, so the rays stay at full size
			// until totalTime.
			if(m_elapsedSunRayScaleTime < timeToScaleSunRays)
			{
				m_elapsedSunRayScaleTime += Time.deltaTime;
			}
			m_elapsedTime += Time.deltaTime;
		}
		else
		{
			float rays = 	Interpolate.EaseInExpo(0, 1, m_elapsedSunRayScaleTime, timeToScaleSunRays);
			// Running the scale time backwards shrinks the rays, and the effect ends only once the
			// eased value is exactly 0.
			m_elapsedSunRayScaleTime -= Time.deltaTime;
			sunRays.localScale = rays * Vector3.one;
			
			if(rays == 0)
			{
				sparkleEffect.Stop();	
				m_isPlaying = false;
			}
		}					
	}
}
