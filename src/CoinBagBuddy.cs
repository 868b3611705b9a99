/*
 * Shows a coin bag near the top centre of the GUI that throws physics coins while its countdown
 * runs. PowerUpEffect sets the coins per burst and PowerUpEffect2 the seconds between bursts.
 * Pause hides the object and skips the countdown, and Exit unloads the bag texture loaded in Init.
 */
using UnityEngine;
using System;

public class CoinBagBuddy : Buddy
{
	public string lowQualityTextureLocation;
	public string highQualityTextureLocation;
	public Renderer rendererWithCoinBagArt;
	public GameObject m_coinPhysicsPrefab;
	public int coinsPerBurst = 10;
	public float timeBetweenBursts = 1f;

	private string m_textureLocation;
	private float m_elapsedTime, m_elapsedTimeSinceLastCoin, m_timeBetweenCoinBursts;

	private int m_coinsPerBurst;
	private int m_coinsThisBurst;
	private bool m_isPaused;

	public override string type
	{
		get { return "CoinBag"; }
	}

	public override void Init(Pug pug, BaddieManager bm)
	{
		base.Init(pug, bm);		
		// Starting at 1 shortens the first wait; with a 1 second interval, the first reset happens
		// on the first frame.
		m_elapsedTime = 1f;
		m_coinsPerBurst = (int)PowerUpEffect;
		m_timeBetweenCoinBursts = PowerUpEffect2;

		m_textureLocation = TextureLoaderService.instance.useCompressed ? lowQualityTextureLocation : highQualityTextureLocation;
		rendererWithCoinBagArt.material.mainTexture = Resources.Load(m_textureLocation) as Texture;
	}

	public override void Exit()
	{
		Resources.UnloadAsset(rendererWithCoinBagArt.material.mainTexture);
	}

	protected override void FollowPug()
	{
		if(m_isPaused)		{			return;		}

		m_timeRemaining -= Time.deltaTime;
		if(m_timeRemaining <= 0f)
		{
			DispatchBuddyExpiredEvent();
		}
		else
		{
			transform.position = GuiWorldConversions.GuiToWorld(GuiAnchors.instance.topCenter.position - new Vector3(0f, 128f, 9f) );
			CoinBurst();
		}
	}
	public override void Pause(bool tf)
	{
		m_isPaused = tf;
		gameObject.SetActive( ! m_isPaused);
	}

	private void CoinBurst()
	{
		if(m_elapsedTime >= m_timeBetweenCoinBursts)
		{
			// Subtracting rather than zeroing carries leftover time into the next interval.
			m_elapsedTime -= m_timeBetweenCoinBursts;
			// Flushes coins left from a previous burst, once one has begun, before starting a new one.
			while(m_coinsThisBurst > 0 && m_coinsThisBurst < m_coinsPerBurst)
			{
				InstantiateNewCoinAndThrowIt();
			}
			m_coinsThisBurst = 0;
		}
		m_elapsedTime += Time.deltaTime;

		// At most one coin per frame, so a burst of 10 spreads over 10 frames unless an interval
		// flush finishes it early.
		InstantiateNewCoinAndThrowIt();
	}

	private void InstantiateNewCoinAndThrowIt()
	{
		if(m_coinsThisBurst < m_coinsPerBurst)
		{
			m_coinsThisBurst++;
			Vector3 position = transform.position;
			position.z = 0f;
			GameObject coinPhysics = Instantiate(m_coinPhysicsPrefab, position, Quaternion.identity) as GameObject;
			Coin c = PrefabFactory.instance.GetInstantiatedComponent(Prefabs.Coin) as Coin;
			coinPhysics.GetComponent<CoinBagRigidBody>().Init(c);
			// The throw velocity scales with pug speed. Before scaling, x is 128 to 1023 and y is
			// 1 to 127, since the int Range excludes the maximum.
			coinPhysics.GetComponent<Rigidbody>().velocity = m_pug.currentSpeed / 756f * (new Vector3(UnityEngine.Random.Range(128,1024), UnityEngine.Random.Range(1, 128), 0f));
		}
	}
}
