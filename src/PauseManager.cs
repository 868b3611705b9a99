/*
 * Drives the in-game pause panel. Init shows the panel under the center GUI anchor, wires the
 * restart, resume and quit buttons and the music and sound toggles, and subscribes to the
 * back-button event. Restart and quit first open a yes/no popup: yes runs DoRestart or DoQuit, and
 * no clears the buttonClicked latch. Resume, restart and quit each save inventory state and
 * unpause gameplay before the panel destroys itself. OnDestroy then detaches the button delegates
 * and unsubscribes from the back button. One shared latch lets only one action or pending popup
 * run at a time, and the toggles are ignored while it is set.
 */
using UnityEngine;

public class PauseManager : Manager
{
	// Editable Vars.
	public UIButton3D restartButton;
	public UIButton3D unpauseButton;
	public UIButton3D quitButton;
	public UIToggleAnimationButton3D m_musicButton;
	public UIToggleAnimationButton3D m_sfxButton;
	public GameObject m_blackCover;
	public GameObject m_popupYesNoIconPrefab;
	public AudioSource m_toggleOnSfx;
	public AudioSource m_toggleOffSfx;

	/// <summary>
	/// Backing field for isActive. OnBackButtonPressed acts only while it is true, and OnDestroy
	/// clears it directly.
	/// </summary>
	bool m_isActive = false;
	/// <summary>
	/// Set by the first action click and checked by every handler, so double taps or taps behind an
	/// open popup do nothing. Only the popup's no path clears it.
	/// </summary>
	bool buttonClicked;

	public override void Init( HierarchyFrameUpdate parentMaster )
	{
		// Goes through the property, so this also activates the GameObject and parents it under
		// the center anchor at z -50.
		isActive = true;
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;
		Debug.Log( string.Format( "[{0}] - {1} - BackButtonPressedEvent listener added.  Size is now {2}", Time.time, GetType(), ServiceLocator.Get.GetService<BackButtonService>().NumListeners() ) );

		restartButton.SetValueChangedDelegate( OnRestartClicked );
		unpauseButton.SetValueChangedDelegate( OnUnPauseClicked );
		quitButton.SetValueChangedDelegate( OnQuitClicked );

		// The sound toggle shows on when audio is not disabled, so its value is the inverse of the
		// global disabled flag.
		m_musicButton.ToggleValue = ServiceLocator.Get.GetService<MusicService>().Enabled;
		m_musicButton.SetValueChangedDelegate( MusicButtonClick );
		m_sfxButton.ToggleValue = !QuameVio.Audio.AudioManager.audioDisabled;
		m_sfxButton.SetValueChangedDelegate( SfxButtonClick );

		buttonClicked = false;
	}

	//======================================
	// EVENTS
	//======================================
	void OnQuitClicked( IUIObject btn )
	{
		if( !buttonClicked )
		{
			buttonClicked = true;
			// The popup's yes path quits. Its no path (also used for the popup's second callback)
			// reopens the buttons by clearing the latch.
			ShowPopup( "pause_mainmenu_title", "pause_mainmenu_description", DoQuit, DefaultPopupCallback );
		}
	}
	void OnRestartClicked( IUIObject btn )
	{
		if( !buttonClicked )
		{
			buttonClicked = true;
			ShowPopup( "pause_restart_title", "pause_restart_description", DoRestart, DefaultPopupCallback );
		}
	}

	void ShowPopup( string headerText, string descText, System.Action YesCallback, System.Action NoCallback )
	{
		// The popup is parented to the same anchor as the panel at z -51, one unit off the panel's
		// -50.
		GameObject popup = Instantiate(m_popupYesNoIconPrefab);
		popup.transform.parent = GuiAnchors.instance.center;
		popup.transform.localPosition = new Vector3( 0, 0, -51 );
		PopUpPanelInGameYesNoManager panel = popup.GetComponent<PopUpPanelInGameYesNoManager>();
		// NoCallback fills two slots, so both non-yes outcomes of the popup reset the latch.
		panel.SetData( headerText, descText, YesCallback, NoCallback, NoCallback );
	}

	void DefaultPopupCallback()
	{
		buttonClicked = false;
	}

	void DoRestart()
	{
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Restart");
		// Gameplay is unpaused before Restart runs. Setting isActive false hides the panel before
		// it is destroyed.
		GameplayManager.instance.Pause( false, true );
		GameplayManager.instance.Restart();
		isActive = false;
		Destroy(gameObject);
	}

	void DoQuit()
	{
		// Reports this run's distance and coins before leaving. Gameplay is unpaused and exited
		// before the title scene loads.
		ServiceLocator.Get.GetService<PugRunAchievementService>().LevelQuit( GameplayManager.instance.distanceThisRun, GameplayManager.instance.coinsThisRun );
		ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - MainMenu");
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		GameplayManager.instance.Pause( false, true );
		GameplayManager.instance.Exit();
		SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
		Destroy(gameObject);
	}

	void OnUnPauseClicked( IUIObject btn )
	{
		if( !buttonClicked )
		{
			buttonClicked = true;
			// The latch is never cleared here because the panel is destroyed at the end of this
			// handler.
			Debug.Log("[" + Time.time + GetType() + "] PauseManager - UnPause click.");
			ServiceLocator.Get.GetService<InventoryService>().SaveState();
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Resume");
			GameplayManager.instance.Pause( false, true );
			Destroy(gameObject);
		}
	}

	void MusicButtonClick( IUIObject btn )
	{
		if( !buttonClicked )
		{
			// Branches on the toggle's current value: true turns music on, false turns it off.
			if( m_musicButton.ToggleValue )
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Music On");
				ServiceLocator.Get.GetService<MusicService>().Enabled = true;
				m_toggleOnSfx.Play();
				
				// notice the use of IsPlaying and not is Paused. if we used the paused it wont restart the music.
				if( !ServiceLocator.Get.GetService<MusicService>().IsPlaying(GameplayManager.instance.m_gameMusic) )
				{
					// If the game track is not playing, it is started and then paused with
					// Pause(true), since gameplay is still paused.
					ServiceLocator.Get.GetService<MusicService>().PlayMusic(GameplayManager.instance.m_gameMusic);
					ServiceLocator.Get.GetService<MusicService>().Pause(true);
				}
			}
			else
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Music Off");
				ServiceLocator.Get.GetService<MusicService>().Enabled = false;
				
				// Turning music off plays both the panel's off clip and the audio service's off
				// sound.
				m_toggleOffSfx.Play();
				ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.TOGGLE_BUTTON_OFF);
			}
		}
	}

	void SfxButtonClick( IUIObject btn )
	{
		if( !buttonClicked )
		{
			if( m_sfxButton.ToggleValue )
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Sound On");
				// Writes the global audio-disabled flag, inverted from the toggle value.
				QuameVio.Audio.AudioManager.audioDisabled = false;
				m_toggleOnSfx.Play();
			}
			else
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Pause - Sound Off");
				QuameVio.Audio.AudioManager.audioDisabled = true;
				m_toggleOffSfx.Play();
			}
		}
	}

	void OnBackButtonPressed(int numListeners)
	{
		// Back quits to the title only while the panel is active and the reported listener count
		// is exactly 2. Any other count is ignored here.
		if (isActive && numListeners == 2)
		{
			DoQuit();
		}
	}

	void OnDestroy()
	{
		// remove event from the callback.
		restartButton.SetValueChangedDelegate(null);
		unpauseButton.SetValueChangedDelegate(null);
		quitButton.SetValueChangedDelegate(null);
		m_musicButton.SetValueChangedDelegate( null );
		m_sfxButton.SetValueChangedDelegate( null );

		// Sets the field rather than the property, which would call SetActive and reparent during
		// destruction.
		m_isActive = false;
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
		Debug.Log( string.Format( "[{0}] - {1} - BackButtonPressedEvent listener removed.  Size is now {2}", Time.time, GetType(), ServiceLocator.Get.GetService<BackButtonService>().NumListeners() ) );
	}

	/// <summary>
	/// Setting true activates the panel and parents it under the center anchor. Setting false only
	/// deactivates it.
	/// </summary>
	bool isActive
	{
		get
		{
			return m_isActive;
		}
		set
		{
			m_isActive = value;
			gameObject.SetActive(value);

			// if true - set it up
			if (value)
			{
				transform.parent = GuiAnchors.instance.center;
				transform.localPosition = new Vector3( 0, 0, -50 );

			}
		}
	}

}
