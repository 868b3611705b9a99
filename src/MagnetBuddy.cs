/*
 * Turns on the pug's magnet object and sets this buddy's sphere collider radius to PowerUpEffect.
 */
using UnityEngine;

public class MagnetBuddy : Buddy
{
	public override string type
	{
		get { return "Magnet"; }
	}

	public override void Init(Pug pug, BaddieManager bm)
	{
		base.Init(pug, bm);

		pug.magnetEffect.gameObject.SetActive(true);
		SphereCollider sphereCollider = gameObject.GetComponent<SphereCollider>();
		sphereCollider.radius = PowerUpEffect;
	}
}
