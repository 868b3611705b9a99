/*
 * Runs the Boy power-up as a cutscene. Init zooms in, spawns the boy above and to the left of the
 * pug, and sets a distance window. FrameUpdate eases Time.timeScale toward 0.01 in real time while
 * the boy closes in and the god rays grow, then holds a hug. After that it restores time, kills
 * all baddies and boosts the pug, adding distance until the run reaches the end distance.
 */
using UnityEngine;
using System.Collections;
using QuameVio.Anim;

public class BoyBuddy : Buddy
{
	[SerializeField] private TTAnim m_boyAnimPrefab;
	private Anim boyAnim { get; set; }

	public GameObject godRays;
	private float m_originalSpeed, m_realElapsedTime, m_realTimeLastFrame;
	private bool m_reachedBoy, m_hugging;
	private Vector3 m_originalGodRaysScale;
	private int m_startDistance;
	private int m_endDistance;

	private float elapsedDisappearTime { get; set; }
	private bool boyIsDisappearing { get; set; }
	private float timeToReachPug = 2f;
	private float timeToFreezeTime = 1.5f;
	private float totalDisappearTime { get; set; }
	private Vector2 initialOffset = new Vector2(-256f, 512f);

	private struct BoyAnimations
	{
		public const string BoyAppear = "BoyFloat";
		public const string BoyHug = "BoyHug";
		public const string BoyDisappear = "BoyDisappear";
	}

	public override string type { get {return "Boy"; } }

	/// <summary>
	/// This is the share of the distance window left, not of the time. For example, start 1000, end
	/// 1500 and distance 1250 give 1 - 250/500 = 0.5.
	/// </summary>
	public override float GetTimeRemainingPercent()
	{
		float totalDistanceToTravel = (float)(m_endDistance - m_startDistance);
		float travelProgress = GameplayManager.instance.distanceThisRun - (float)m_startDistance;
		return 1f - (travelProgress / totalDistanceToTravel);
	}

	public override void Init(Pug pug, BaddieManager bm)
	{
		PugCamera.instance.zoomController.SetZoom(1.5f, 1.5f); // bring it in closer. Assumes this is the last zoom change that will take place.

		base.Init(pug, bm);
		boyAnim = Instantiate(m_boyAnimPrefab);
		boyAnim.transform.parent = transform;
		boyAnim.transform.localPosition = new Vector3(0f, 0f, -39f);
		boyAnim.transform.localRotation = Quaternion.identity;

		transform.position = (m_pug.transform.position + (Vector3)initialOffset + new Vector3(24f, -126f, 0f));

		Debug.Log("["+Time.time+"] Playing boy appear.");
		boyAnim.Play( BoyAnimations.BoyAppear);

		m_realTimeLastFrame = Time.realtimeSinceStartup;
		m_realElapsedTime = 0f;

		m_originalGodRaysScale = godRays.transform.localScale;
		godRays.transform.localScale = Vector3.zero;
		godRays.GetComponent<Renderer>().enabled = true;

		m_startDistance = GameplayManager.instance.distanceThisRun;
		m_endDistance = m_startDistance + (int) PowerUpEffect;

		// These clip lengths replace the field defaults. The freeze lasts as long as the pug's hug
		// and the approach as long as the boy's float.
		timeToFreezeTime = pug.pugAnimations.pugAnim.GetLength("PugHug");
		timeToReachPug = boyAnim.GetLength( BoyAnimations.BoyAppear);


	}
	
	public override void FrameUpdate()
	{
		if(GameplayManager.instance.isPaused == true)
		{
			// Resetting the reference while paused keeps the paused span out of the elapsed real
			// time.
			m_realTimeLastFrame = Time.realtimeSinceStartup;
			return;
		}
		if(GameplayManager.instance.distanceThisRun >= m_endDistance)
		{
			DispatchBuddyExpiredEvent();
			return;
		}

		// Real time is used because timeScale is driven down to 0.01, which would nearly stop
		// scaled time.
		m_realElapsedTime += Time.realtimeSinceStartup - m_realTimeLastFrame;
		if(m_realElapsedTime > 0f && m_reachedBoy == false)
		{
			// The scale starts at 1 with a change of -0.99 over timeToReachPug. The boy's speed is
			// the inverse of the scale, so his clip keeps normal pace; at scale 0.5 his speed is
			// 2.
			Time.timeScale = Interpolate.EaseOutQuad(1f, -0.99f, m_realElapsedTime, timeToReachPug);
			boyAnim.speed = 1f / Time.timeScale;

			// need to move boy and set godRays scale
			transform.position = m_pug.transform.position + (Vector3)(Time.timeScale * initialOffset) + new Vector3(24f, -126f, 0f);
			godRays.transform.localScale = (1f-Time.timeScale) * m_originalGodRaysScale;

			if (Time.timeScale <= 0.01f)
			{
				m_pug.movementController.Pause(true);
				Time.timeScale = 0.01f;
				if( ! m_hugging)
				{
					boyAnim.Play(BoyAnimations.BoyHug);

					m_pug.pugAnimations.Play("PugHug");
					m_pug.pugAnimations.pugAnim.speed = 100f;
					m_hugging = true;
				}
			}
			// m_reachedBoy set below keeps this end-of-freeze block and the easing from running
			// again.
			if(m_realElapsedTime >= timeToReachPug+timeToFreezeTime)
			{
				Time.timeScale = 1f;
				m_pug.movementController.Pause(false);
				m_pug.pugAnimations.pugAnim.speed = 1f;
				boyAnim.speed = 1f;

				// kill all baddies!
				if(m_baddieManager != null)
				{
					m_baddieManager.KillAllBaddies();
				}
				m_reachedBoy = true;
				boyAnim.Play(BoyAnimations.BoyDisappear);
				totalDisappearTime = boyAnim.GetLength(BoyAnimations.BoyDisappear);
				elapsedDisappearTime = 0f;
				boyIsDisappearing = true;
				godRays.GetComponent<Renderer>().enabled = false;

				m_pug.BoostEffectOn(true);
				ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.BOY_VO_GO_PUG);
				ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_ROCKET);
				m_pug.pugAnimations.Play("DashStart");
				m_pug.pugAnimations.Queue("DashMidLoop");

				m_pug.Hide(false);
			}
		}
		if(m_reachedBoy)
		{
			// The boost adds PowerUpEffect * 25 distance per second of scaled time until the end
			// distance expires the buddy.
			GameplayManager.instance.AddDistanceTraveled(PowerUpEffect * 25f * Time.deltaTime);
		}

		if(boyIsDisappearing)
		{
			elapsedDisappearTime += Time.deltaTime;
			if( elapsedDisappearTime > totalDisappearTime)
			{
				m_pug.BoostAnimationOverride(true);
				boyIsDisappearing = false;
				Destroy(boyAnim.gameObject);
				boyAnim = null;
			}
		}

		m_realTimeLastFrame = Time.realtimeSinceStartup;
	}

	public override void Exit()
	{
		base.Exit();
		m_pug.BoostEffectOn(false);
		m_pug.BoostAnimationOverride(false);
		m_pug.pugAnimations.Play("DashEnd");
		m_baddieManager = null;
	}

}
