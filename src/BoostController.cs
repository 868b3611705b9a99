/*
 * Runs one pug boost: the constructor switches the pug's boost effect, animation and rocket sound
 * on, and Exit switches the effect and animation off.
 */
using UnityEngine;

public class BoostController
{
	Pug m_pug;
	float targetDistance = 0;
	public BoostController(Pug parent, int travelDistance)
	{
		m_pug = parent;
		targetDistance = GameplayManager.instance.distanceThisRun + travelDistance;
		m_pug.BoostEffectOn(true);
		m_pug.BoostAnimationOverride(true);

		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_ROCKET);

	}

	/// <summary>
	/// Each read adds 9999 × deltaTime to the run distance, so reading it once per frame is what
	/// carries the run past targetDistance.
	/// </summary>
	public bool isFinished
	{
		get
		{
			GameplayManager.instance.AddDistanceTraveled(9999 * Time.deltaTime);
			return GameplayManager.instance.distanceThisRun > targetDistance;
		}
	}

	public void Exit()
	{
		m_pug.BoostEffectOn(false);
		m_pug.BoostAnimationOverride(false);
		targetDistance = -1;
	}
}
