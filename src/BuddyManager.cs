/*
 * Spawns buddies on hoop touches, one per touch, up to BuddyGUI.BuddyActiveSlots, choosing at
 * random among the prefabs that are equipped. A spawned prefab moves to the unavailable list, so
 * its type can't be active twice, and KillBuddy moves it back when the buddy expires or on Exit.
 * Effects tied to each type (wings, magnet, pausing others for the boy, coin bag sounds) start at
 * spawn and end at kill. Init must run before FrameUpdate or Exit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuddyManager : MonoBehaviour, FrameUpdate
{
	public Buddy[] buddyPrefabs;

	public event Action<Buddy> BuddySpawnedEvent;
	public List<Buddy> buddies { get { return m_activeBuddies; } }
	
	private Pug m_pug;
	private BaddieManager m_baddieManager;

	private List<Buddy> m_activeBuddies;
	private List<Buddy> m_availableBuddyPrefabs;
	private List<Buddy> m_unavailableBuddyPrefabs;


	public void Init(Pug pug, BaddieManager baddieManager)
	{
		m_pug = pug;
		m_pug.buddyManager = this;
		m_baddieManager = baddieManager;
		m_activeBuddies = new List<Buddy>();

		m_availableBuddyPrefabs = new List<Buddy>();
		foreach(Buddy buddy in buddyPrefabs)
		{
			// Only prefabs whose type is equipped in the inventory can ever spawn.
			if(ServiceLocator.Get.GetService<InventoryService>().IsPowerUpEquiped(buddy.type))
			{
				m_availableBuddyPrefabs.Add(buddy);
			}
		}
		m_unavailableBuddyPrefabs = new List<Buddy>();

		GameplayManager.instance.HoopTouchedEvent += OnPencilTaken;
	}

	public void FrameUpdate()
	{
		// The loop runs backwards because a buddy's FrameUpdate can raise its expiry event, and
		// KillBuddy then removes that buddy from this list.
		for(int i = m_activeBuddies.Count-1; i >= 0; i--)
		{
			m_activeBuddies[i].FrameUpdate();
		}
	}

	public void Exit()
	{
		for(int i = m_activeBuddies.Count-1; i >= 0; i--)
		{
			KillBuddy(m_activeBuddies[i]);
		}
		GameplayManager.instance.HoopTouchedEvent -= OnPencilTaken;
	}

	public bool IsBuddyAlive(string typeToCheck)
	{
		for(int i = 0; i < m_activeBuddies.Count; i++)
		{
			if(m_activeBuddies[i].type == typeToCheck)
			{
				return true;
			}
		}
		return false;
	}

	private void OnPencilTaken(Vector3 screenPosition)
	{
		if(m_availableBuddyPrefabs.Count > 0 && m_activeBuddies.Count < BuddyGUI.BuddyActiveSlots)
		{
			SpawnBuddy(screenPosition);
		}
	}

	private void SpawnBuddy(Vector3 screenPosition)
	{
		// The int Range excludes its maximum, so any index of the non-empty available list can be
		// picked.
		int whichBuddy= UnityEngine.Random.Range(0, m_availableBuddyPrefabs.Count);
		Buddy spawnedBuddy = (Buddy)Instantiate(m_availableBuddyPrefabs[whichBuddy]);
		spawnedBuddy.Init(m_pug, m_baddieManager);
		spawnedBuddy.BuddyExpiredEvent += KillBuddy;
		m_activeBuddies.Add(spawnedBuddy);
		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PENCIL_SCRIBBLE);

		if(spawnedBuddy.GetType() == typeof(WingsBuddy))
		{
			m_pug.hasWings = true;
		}
		else if(spawnedBuddy.GetType() == typeof(MagnetBuddy))
		{
			m_pug.magnetEffect.On(true);
		}
		else if(spawnedBuddy.GetType() == typeof(BoyBuddy))
		{
			ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.BOY_ON);

			// if boy then pause all other buddies so that they don't run out of time
			for(int i = 0; i < m_activeBuddies.Count-1; i++)
			{
				m_activeBuddies[i].Pause(true);
			}
		}
		else if(spawnedBuddy.GetType() == typeof(CoinBagBuddy))
		{
			ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.COINBAG_ON);
		}

		m_unavailableBuddyPrefabs.Add(m_availableBuddyPrefabs[whichBuddy]);
		m_availableBuddyPrefabs.RemoveAt(whichBuddy);

		// Converts the touch into the GUI camera's world space, flattened to z 0, for listeners of
		// BuddySpawnedEvent.
		Vector3 guiPosition = GuiAnchors.instance.GetComponent<Camera>().ScreenToWorldPoint(screenPosition);
		guiPosition.z = 0f;
		spawnedBuddy.ScreenSpawnPoint = guiPosition;
		DispatchBuddySpawnedEvent(spawnedBuddy);

		ServiceLocator.Get.GetService<PugRunAchievementService>().ActivatePowerUp(spawnedBuddy.type,m_activeBuddies.Count);
	}

	public void KillBuddy(Buddy deadBuddy)
	{
		if(deadBuddy.GetType() == typeof(WingsBuddy))
		{
			m_pug.hasWings = false;
		}
		if(deadBuddy.GetType() == typeof(MagnetBuddy))
		{
			m_pug.magnetEffect.On(false);
		}
		if(deadBuddy.GetType() == typeof(BoyBuddy))
		{
			// restore all the other buddies
			foreach(Buddy buddy in m_activeBuddies)
			{
				if(buddy != deadBuddy)
				{
					buddy.Pause(false);
				}
			}
		}
		if(deadBuddy.GetType() == typeof(CoinBagBuddy))
		{
			ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.COINBAG_OFF);
		}

		deadBuddy.Exit();
		deadBuddy.BuddyExpiredEvent -= KillBuddy;
		m_activeBuddies.Remove(deadBuddy);

		// Returns the first prefab of the dead buddy's type to the available pool. The buddy's
		// game object is destroyed only inside this match.
		for(int i = m_unavailableBuddyPrefabs.Count-1; i >= 0; i--)
		{
			// if they're the same type then transfer to the available list
			if(m_unavailableBuddyPrefabs[i].GetType() == deadBuddy.GetType())
			{
				m_availableBuddyPrefabs.Add(m_unavailableBuddyPrefabs[i]);
				m_unavailableBuddyPrefabs.RemoveAt(i);
				Destroy(deadBuddy.gameObject);
				return;
			}
		}
	}

	private void DispatchBuddySpawnedEvent(Buddy newBornBuddy)
	{
		if(BuddySpawnedEvent != null)
		{
			BuddySpawnedEvent(newBornBuddy);
		}
	}
}
