/*
 * Base class for power-up buddies. Init stores the pug and baddie manager and starts a countdown
 * from the item's duration. The default FrameUpdate counts down while keeping the buddy on the
 * pug, then raises BuddyExpiredEvent, which BuddyManager handles by removing the buddy.
 */
using UnityEngine;
using System;

public abstract class Buddy : MonoBehaviour, FrameUpdate
{
	public event Action<Buddy> BuddyExpiredEvent;
	public Vector3 ScreenSpawnPoint { get; set; }
	public abstract string type { get; }

	private PowerUpItem m_powerUpItemData;
	protected Pug m_pug;
	protected BaddieManager m_baddieManager;
	protected float m_timeRemaining;
	protected float m_maxTime;

	public virtual void Init(Pug pug, BaddieManager bm)
	{
		m_pug = pug;
		m_baddieManager = bm;
		m_timeRemaining = PowerUpDuration;
		m_maxTime = PowerUpDuration;
	}
	public virtual void FrameUpdate()
	{
		FollowPug();
	}
	public virtual void Exit()
	{
	}
	public virtual void Pause(bool tf)
	{
	}

	public virtual float GetTimeRemainingPercent()
	{
		return m_timeRemaining / m_maxTime;
	}

	protected virtual void FollowPug()
	{
		m_timeRemaining -= Time.deltaTime;
		// Expiry is raised every frame while time is at or below zero, and the buddy stops
		// following the pug.
		if(m_timeRemaining <= 0f)
		{
			DispatchBuddyExpiredEvent();
		}
		else
		{
			transform.position = m_pug.transform.position;
		}
	}
	protected void DispatchBuddyExpiredEvent()
	{
		if(BuddyExpiredEvent != null)
		{
			BuddyExpiredEvent(this);
		}
	}

	public float PowerUpDuration
	{
		get
		{
			return powerUpItemData.GetDuration();
		}
	}
	public float PowerUpEffect
	{
		get
		{
			return powerUpItemData.GetEffectValue();
		}
	}
	public float PowerUpEffect2
	{
		get
		{
			return powerUpItemData.GetEffect2Value();
		}
	}
	protected PowerUpItem powerUpItemData
	{
		get
		{
			// The item is looked up once by type and then cached, so type must return the
			// inventory key, such as "Magnet".
			if(m_powerUpItemData == null)
			{
				m_powerUpItemData = ServiceLocator.Get.GetService<InventoryService>().GetPowerUpDataByType(type);
			}
			return m_powerUpItemData;
		}
	}
}
