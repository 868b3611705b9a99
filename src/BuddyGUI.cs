/*
 * Manages a row of buddy icons, one per placement transform. Init subscribes to the BuddyManager
 * spawn event and builds the icons. On a spawn, the first free icon turns grey and a fly-to object
 * travels from the buddy's screen spawn point to that slot. When the fly-to's lifetime ends, the
 * icon lights up with a sound, and the magnet or balloon tutorial shows once. Buddy expiry turns
 * the matching icon off, FrameUpdate feeds each buddy's remaining-time fraction into icons of the
 * same type, and Exit destroys the icons and unsubscribes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BuddyGUI : MonoBehaviour
{
    private BuddyManager m_buddyManager;
    public GameObject m_buddyGUIIconPrefab;
    public TutorialTrigger balloonTutorialPrefab;
    public TutorialTrigger magnetTutorialPrefab;
    public Transform[] m_iconPlacement;
    private List<BuddyGUIIcon> m_buddyIconInstanceList = new List<BuddyGUIIcon>();

    public static int BuddyActiveSlots = 2;

    public GameObject m_buddyFlyToGameObject;
    public float m_flyDuration;
    public Vector3 m_offset;

    public void Init( BuddyManager buddyManager ) 
    {
        this.save = ServiceLocator.Get.GetService<SaveService>();
        this.transform.GetChild(0).gameObject.SetActive(true);

        // Detaches from the previously held manager, so calling Init again with a different
        // manager leaves no stale handler on the old one.
        if(m_buddyManager != null)
        {
            m_buddyManager.BuddySpawnedEvent -= OnBuddySpawn;
        }

        m_buddyManager = buddyManager;
        // Removing before adding leaves exactly one subscription, even when the same manager is
        // passed twice.
        m_buddyManager.BuddySpawnedEvent -= OnBuddySpawn;
        m_buddyManager.BuddySpawnedEvent += OnBuddySpawn;

        // Icons are appended to the list and never cleared here. Exit is what destroys and clears
        // them.
        foreach(Transform loc in m_iconPlacement)
        {
            GameObject instance = (GameObject)Instantiate(m_buddyGUIIconPrefab);
            BuddyGUIIcon icon = instance.GetComponent<BuddyGUIIcon>();

            // Resetting the local transform seats each icon exactly on its placement, whatever the
            // prefab's own transform was.
            icon.transform.parent = loc.transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.localScale = Vector3.one;
            
            icon.Init();

            m_buddyIconInstanceList.Add(icon);
        }

		// While the main tutorial is incomplete, both buddy tutorial flags are reset so those
		// tutorials can show again this run.
		if (!save.data.tutorials.tutorialCompleted)
		{
	        save.data.tutorials.balloonTutorialCompleted = false;
	        save.data.tutorials.magnetTutorialCompleted = false;
		}
    }

    public void FrameUpdate()
    {
        foreach(Buddy buddy in m_buddyManager.buddies)
        {
            foreach(BuddyGUIIcon gui in m_buddyIconInstanceList)
            {
                // Matching is by type string, so every icon sharing a buddy's type receives that
                // buddy's fill.
                if(gui.Type == buddy.type)
                {
                    gui.UpdateFill(buddy.GetTimeRemainingPercent());
                }
            }
        }
    }

    public void Exit()
    {
        foreach(BuddyGUIIcon buddy in m_buddyIconInstanceList)
        {
            Destroy(buddy.gameObject);
        }

        m_buddyIconInstanceList.Clear();
        this.transform.GetChild(0).gameObject.SetActive(false);

        m_buddyManager.BuddySpawnedEvent -= OnBuddySpawn;

        // Once the main tutorial is completed, both buddy tutorial flags are forced to true on
        // exit.
        if(save.data.tutorials.tutorialCompleted)
        {
            save.data.tutorials.balloonTutorialCompleted = true;
            save.data.tutorials.magnetTutorialCompleted = true;
        }
    }

    public void Hide(bool hidden)
    {
        foreach(BuddyGUIIcon buddy in m_buddyIconInstanceList)
        {
            buddy.Hide(hidden);
        }
    }

    void OnBuddySpawn(Buddy newBornBuddy)
    {
        // Subscribing to expiry here lets TurnMeOffEvent switch the icon off later. That handler
        // removes itself after it runs.
        newBornBuddy.BuddyExpiredEvent += TurnMeOffEvent;

        // This is the fallback target when every icon is already on. In that case no icon is
        // greyed, and the fly-to heads to the first placement.
        Vector3 turnMeOnMarker = m_iconPlacement[0].position;

        foreach(BuddyGUIIcon icon in m_buddyIconInstanceList)
        {
            if(icon.IsOn == false)
            {
                turnMeOnMarker = icon.gameObject.transform.position;
                icon.TurnOnGrey(newBornBuddy.type);
                break;
            }
        }

        GameObject instance = (GameObject) Instantiate(m_buddyFlyToGameObject);
        instance.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
        instance.transform.position = newBornBuddy.ScreenSpawnPoint + m_offset;

        BuddyFlyToObject flyToObject = instance.GetComponent<BuddyFlyToObject>();

        if(flyToObject != null)
        {
            flyToObject.m_packedSprite.RenderCamera = GuiAnchors.instance.GetComponent<Camera>();
            flyToObject.Init(newBornBuddy.type, turnMeOnMarker, m_flyDuration);
            // The icon lights up after the fly-to's summed phase time, so it turns on around when
            // the sprite arrives.
            StartCoroutine(TurnMeOnAfterFlyTo(flyToObject.TimeUntilDeath(), newBornBuddy.type));
        }
        else
        {
            // Without a BuddyFlyToObject component, the icon turns on at once and the spawned
            // instance is discarded.
            TurnIconOnByType(newBornBuddy.type);
            Destroy(instance);
        }
    }

    IEnumerator TurnMeOnAfterFlyTo(float howLong, string type)
    {
        yield return new WaitForSeconds(howLong);
        TurnIconOnByType(type);
    }

    void TurnMeOffEvent(Buddy offBuddy)
    {
        offBuddy.BuddyExpiredEvent -= TurnMeOffEvent;
        TurnIconOffByType(offBuddy.type);
    }

    private void TurnIconOnByType(string TypeToTurnOn)
    {
        // Only the first icon with the matching type is turned on.
        foreach(BuddyGUIIcon icon in m_buddyIconInstanceList)
        {
            if(icon.Type == TypeToTurnOn)
            {
                icon.TurnOn();
                break;
            }
        }

        ServiceLocator.Get.GetService<AudioService>().PlaySound( AudioSingletonEnum.POWERUP_ENABLED );
		
        // Each tutorial shows at most once while its saved flag stays true.
        if(TypeToTurnOn == "Magnet")
        {
            if(!save.data.tutorials.magnetTutorialCompleted)
            {
                DisplayTutorial(magnetTutorialPrefab);
				save.data.tutorials.magnetTutorialCompleted = true;
			}
        }
        else if(TypeToTurnOn == "FloatBalloon")
        {
            if(!save.data.tutorials.balloonTutorialCompleted)
            {
                DisplayTutorial(balloonTutorialPrefab);
				save.data.tutorials.balloonTutorialCompleted= true;
            }
        }

    }

    void DisplayTutorial(TutorialTrigger tutorialPrefabToDisplay)
    {
            TutorialTrigger tutorialTrigger = (TutorialTrigger)Instantiate(tutorialPrefabToDisplay);
            tutorialTrigger.Init();
            tutorialTrigger.DisplayTutorial();
    }

    private void TurnIconOffByType(string TypeToTurnOff)
    {
        // The disable sound plays even when no icon has that type.
        ServiceLocator.Get.GetService<AudioService>().PlaySound( AudioSingletonEnum.POWERUP_DISABLED );

        foreach(BuddyGUIIcon icon in m_buddyIconInstanceList)
        {
            if(icon.Type == TypeToTurnOff)
            {
                icon.TurnOff();
                break;
            }
        }
    }

	private SaveService save { get; set; }
}
