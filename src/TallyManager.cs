/*
 * Runs the end-of-run tally screen. Init fills the distance and coin labels, picks a rank message
 * from distance thresholds, fades a white plane out, starts music, and hooks up the three buttons
 * and the back button. All button handlers share one buttonClicked latch, so only one action can
 * start until it is released. Each exit plays the transition-out animation before it restarts
 * through an ad and a scene change, opens the shop, or fades to the title scene. When the
 * transition in finishes, TallyBoyAnimation re-enables input and cross-fades two sprite renderers
 * to a picture chosen by the same thresholds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using RALRENOR.Framework;
using RALRENOR.Improbable;
using RALRENOR.Framework.Ads;

using QuameVio.Localization;

public class TallyManager : Manager {
	
	/// <summary>
	/// These keys are used both for the label text and, through the font ID they map to, for the
	/// font asset and material.
	/// </summary>
	private static string TRY_AGAIN_LOCALIZATION_ID		= "tallyscreen_tryagain";
	private static string GREAT_LOCALIZATION_ID			= "tallyscreen_great";
	private static string GOOD_LOCALIZATION_ID			= "tallyscreen_good";
	private static string PUGTASTIC_LOCALIZATION_ID		= "tallyscreen_pugtastic";
	private static string NEWHIGHSCORE_LOCALIZATION_ID	= "tallyscreen_newhighscore";
	
    /// <summary>
    /// Set by OnVideoAdDismissed; ShowAdThenGoToGameplay polls it every frame while the exit ad is
    /// up.
    /// </summary>
    private bool m_isVideoAdDismissed = false;

    private PugRunAchievementService m_achievementService;
    /// <summary>
    /// Fetched from the ServiceLocator on first use and cached; if the result is null, the next
    /// access fetches again.
    /// </summary>
    private PugRunAchievementService achievementService {
        get {
            if (m_achievementService == null) {
                m_achievementService = ServiceLocator.Get.GetService<PugRunAchievementService>();
            }
            return m_achievementService;
        }
    }

    private IGameCenterPlayStoreService m_gameCenterService;
    /// <summary>
    /// Uses the same lazy, cached lookup as achievementService.
    /// </summary>
    private IGameCenterPlayStoreService gameCenterService {
        get {
            if (m_gameCenterService == null) {
                m_gameCenterService = ServiceLocator.Get.GetService<IGameCenterPlayStoreService>();
            }
            return m_gameCenterService;
        }
    }

    bool unsnapNoticeNeedsUpdate { get; set; }
    bool unsnapNoticeIsVisible { get; set; }

    [SerializeField] UnsnapNotice m_unsnapNoticePrefab;
    UnsnapNotice unsnapNotice { get; set; }

    public SpriteText			distanceValueText;
	public SpriteText			coinValueText;
	
	public UIButton3D			restartButton;
	public UIButton3D			menuButton;
	public UIButton3D			shopButton;
	
	public UIAnimatorSequencer	m_tallyAnimSeq;
	
	public GameObject			m_whitePlane;
	
    public LPrefabLoader		m_loadingPlane;
	
	public SpriteText			totalCoinsValueText;
	
    public ShopManager			shopManagerPrefab;
	
	public SpriteText			m_rankText;
	
	public SocialGamingPresenter m_socialGamingPresenter;
	
    public SpriteRenderer		m_boyImage1;
	public SpriteRenderer		m_boyImage2;
	
	public Sprite				m_awakeBoySprite;
    public Sprite				m_sleepingBoySprite;
	public Sprite				m_drawingBoySprite;
	public Sprite				m_rainCloudBoySprite;
	public Sprite				m_realDogBoySprite;
	public Sprite				m_tryingBoySprite;
	
    public float				m_cinemaFadeTime;
	
	public GameObject			m_popupOkPrefab;
	
	public AudioClip			m_tallyMusic;
	
	/// <summary>
	/// Needs at least three entries, because Init and DoTallyBoyAnimation read indices 0 to 2 as
	/// ascending distance cut-offs.
	/// </summary>
	public int[]				m_tallyTextThreshold;
	
	
	List<TallyScrollListItem>		m_toAddList = new List<TallyScrollListItem>();
  
	int							m_myScore = -1;
	int							m_forceListUpdate = 100;
	
	UIAnimatorSequencerController	m_animSeqController;
	
	ShopManager					m_shopManager = null;
	
	GameObject					m_activePopup;
	
	/// <summary>
	/// Latch shared by every button handler. It is set when an action starts and cleared by
	/// DefaultClosePopupCallback, DoShop, DoMenu and TallyBoyAnimation.
	/// </summary>
	bool						buttonClicked = false;
	
	void Awake()
	{
		// Makes sure app-wide startup has run when this scene is loaded directly, before Start
		// calls Init.
		if (AppStartup.APP_STARTED == false)
		{
			AppStartup.Init();
		}
	}
	
	// Use this for initialization
	void Start () {
		
		Init(null);
	}

	public override void Init(HierarchyFrameUpdate parentMaster)
	{
		Debug.Log("[" + Time.time + "] - " + GetType() +"::Init().");
		//update the inventory
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		
		restartButton.SetValueChangedDelegate(OnRestartClicked);
		shopButton.SetValueChangedDelegate(OnShopClicked);
		menuButton.SetValueChangedDelegate(OnMenuClicked);
		
		
		// Must exist before TransitionOut, TransitionIn or OnDestroy's cleanup use it.
		m_animSeqController = new UIAnimatorSequencerController(m_tallyAnimSeq);
		
        gameObject.SetActive(true);
		// Parented to the centre GUI anchor at a fixed local depth of -9.5.
		transform.parent = GuiAnchors.instance.center;
    	transform.localPosition = new Vector3(0, 0, -9.5f);
		
		UpdateTally();
		
		m_animSeqController.SetTransitionInCallback(TallyBoyAnimation);
		
		// The white plane starts fully shown and fades out over m_cinemaFadeTime to reveal the
		// screen.
		m_whitePlane.SetActive(true);
		m_whitePlane.GetComponent<Renderer>().enabled = true;
        StartCoroutine(FadeOutRenderer(m_whitePlane.GetComponent<Renderer>(), m_cinemaFadeTime, DefaultDoNothingCallback));
		
		buttonClicked = false;
		
		// Ranks by distance. With thresholds {100, 500, 1000}, a distance of 499 is not below [0]
		// but is below [1], so it gets the good label.
		if(achievementService.LevelDistance < m_tallyTextThreshold[0])
		{
            m_rankText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(TRY_AGAIN_LOCALIZATION_ID)), 
					           FontManager.GetFontMaterial(LabelManager.GetFontID(TRY_AGAIN_LOCALIZATION_ID)));
			m_rankText.Text = LabelManager.GetTextID(TRY_AGAIN_LOCALIZATION_ID); 
		}
		else if(achievementService.LevelDistance < m_tallyTextThreshold[1])
		{
            m_rankText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(GOOD_LOCALIZATION_ID)), 
					           FontManager.GetFontMaterial(LabelManager.GetFontID(GOOD_LOCALIZATION_ID)));
			m_rankText.Text = LabelManager.GetTextID(GOOD_LOCALIZATION_ID); 
		}
		else if(achievementService.LevelDistance < m_tallyTextThreshold[2])
		{
            m_rankText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(GREAT_LOCALIZATION_ID)), 
					           FontManager.GetFontMaterial(LabelManager.GetFontID(GREAT_LOCALIZATION_ID)));
			m_rankText.Text = LabelManager.GetTextID(GREAT_LOCALIZATION_ID); 
		}
		else
		{
            m_rankText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(PUGTASTIC_LOCALIZATION_ID)), 
					           FontManager.GetFontMaterial(LabelManager.GetFontID(PUGTASTIC_LOCALIZATION_ID)));
			m_rankText.Text = LabelManager.GetTextID(PUGTASTIC_LOCALIZATION_ID); 
		}
		
		// A new single-run distance record overrides whichever rank label was chosen above.
		if (RecordsService.instance.lastSingleRunDistanceRecord)
		{
            m_rankText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(NEWHIGHSCORE_LOCALIZATION_ID)), 
					           FontManager.GetFontMaterial(LabelManager.GetFontID(NEWHIGHSCORE_LOCALIZATION_ID)));
			m_rankText.Text = LabelManager.GetTextID(NEWHIGHSCORE_LOCALIZATION_ID); 
		}
		
		//start the music
		ServiceLocator.Get.GetService<MusicService>().PlayMusic(m_tallyMusic);
		
		m_socialGamingPresenter.GoWith (new SocialGamingModel ());
		
		restartButton.controlIsEnabled = true;
		shopButton.controlIsEnabled = true;
		menuButton.controlIsEnabled = true;
		
		// Starts with the sleeping picture shown and the awake one hidden; DoTallyBoyAnimation
		// cross-fades between them.
		m_boyImage1.sprite = m_sleepingBoySprite;
		m_boyImage2.sprite = m_awakeBoySprite;
		
		m_boyImage2.GetComponent<Renderer>().enabled = false;

        // The back button acts like the menu button, so it is held by the same latch; OnDestroy
        // removes this handler.
        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;
        Debug.Log(String.Format("[{0}] - {1} - BackButtonPressedEvent listener added.  Size is now {2}", Time.time, GetType(), 
            ServiceLocator.Get.GetService<BackButtonService>().NumListeners()));
	}

    void HandleWindowSizeChanged(Vector2 newWindowSize) {
        Debug.Log("[" + Time.time + "] MainMenuManager got newWindowSize: " + newWindowSize);

        // A zero height becomes 0.001 so the division yields a large ratio instead of an infinite
        // or undefined one.
        if (newWindowSize.y == 0) {
            Debug.LogWarning("[" + Time.time + "] Received unexpected newWindowSize.y == 0.");
            newWindowSize.y = 0.001f;
        }

        float aspectRatio = newWindowSize.x / newWindowSize.y;

        // Narrow windows show the notice; for example, 600 by 1000 gives 0.6, which is below 0.8,
        // so it becomes visible.
        unsnapNoticeIsVisible = aspectRatio < .8f;

        // Only records that the notice state changed; the notice object itself is not touched
        // here.
        unsnapNoticeNeedsUpdate = true;
    }

    /// <summary>
    /// The listener count is ignored, and the menu handler's latch check still applies.
    /// </summary>
    private void OnBackButtonPressed(int numListeners) {
        OnMenuClicked(null);
    }
	
	private void UpdateTally()
	{
		// Shows this run's distance and coins next to the inventory's total coin balance.
		distanceValueText.Text = achievementService.LevelDistance.ToString();
		coinValueText.Text = achievementService.LevelCoins.ToString();
		totalCoinsValueText.Text = ServiceLocator.Get.GetService<InventoryService>().coins.ToString();
	}
	
	private void OnRestartClicked(IUIObject btn)
	{
        // Only the first click while the latch is clear logs an analytics event and starts the
        // transition out; the chosen action runs when the out-animation finishes.
        if (!buttonClicked)
        {
            buttonClicked = true;
            ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Retry");
            TransitionOut(DoRestart);
        }
	}
	
	private void OnShopClicked(IUIObject btn)
	{
        if (!buttonClicked)
        {
            buttonClicked = true;
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Shop");
            TransitionOut(DoShop);
        }
	}
	
	private void OnMenuClicked(IUIObject btn)
	{
        if (!buttonClicked)
        {
            buttonClicked = true;
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - MainMenu");
			TransitionOut(TransitionOutDoneGoMenu);
        }
	}
	
	private void OnGameCenterClick(IUIObject btn)
	{
        if (!buttonClicked)
        {
			// For an authenticated player, the latch is released one second later; otherwise a
			// failure popup appears and its close callback releases the latch.
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Game Center");
            buttonClicked = true;
            if (gameCenterService.IsAuthenticated)
            {
				StartCoroutine(EnableGameCenterAfterDelay());
            }
            else
            {
                ShowPopupOk("game_connectionfailed", "game_facebook_failed_description", DefaultClosePopupCallback);
            }
		}
	}
	
	private void OnSignInAndOutClicked(IUIObject btn)
	{
		if(!buttonClicked)
		{
			buttonClicked = true;
			
			// The delayed release is started before any sign-in, so the latch clears after one
			// second whatever the authentication outcome.
			StartCoroutine(EnableGameCenterAfterDelay());
			
			if(!gameCenterService.IsAuthenticated)
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Sign In");
                // A successful sign-in refreshes the achievement list and the single-run distance
                // leaderboard; a failed one does nothing more.
                gameCenterService.Authenticate((success) =>
                {
                    if (success)
                    {
                        gameCenterService.RefreshAchievementList();
                        gameCenterService.RefreshLeaderboardList(new string[]{PugRunLeaderboardIDs.DISTANCE_SINGLE_RUN.Id});
                    }
                });
			}
		}
	}
	
	private void OnAchievementsClick(IUIObject btn)
	{
        if (!buttonClicked)
        {
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Achievements");
            buttonClicked = true;
            // The achievement UI opens only for an authenticated player, and the latch is released
            // one second later.
            if (gameCenterService.IsAuthenticated)
            {
				StartCoroutine(EnableGameCenterAfterDelay());
                gameCenterService.ShowDefaultAchievementUI();
            }
        }
	}
	
	private void OnLeaderboardClick(IUIObject btn)
	{
        if (!buttonClicked)
        {
			ServiceLocator.Get.GetService<FlurryService>().LogEvent("TallyScreen - Leaderboard");
            buttonClicked = true;
            if (gameCenterService.IsAuthenticated)
            {
				StartCoroutine(EnableGameCenterAfterDelay());
                gameCenterService.ShowDefaultLeaderBoardUI();
            }
            else
            {
                ShowPopupOk("game_connectionfailed", "game_facebook_failed_description", DefaultClosePopupCallback);
            }
        }
	}
	
	/// <summary>
	/// Works as a cooldown that releases the button latch one second after a game-center action.
	/// </summary>
	private IEnumerator EnableGameCenterAfterDelay()
	{
		yield return new WaitForSeconds(1f);
		DefaultClosePopupCallback();
	}
	
	private void DefaultClosePopupCallback()
	{
        buttonClicked = false;	
	}
	
	/// <summary>
	/// The popup is kept in m_activePopup so OnDestroy can remove it. If the prefab has no
	/// PopUpPanelOkManager, the object exists but gets no data or callbacks.
	/// </summary>
	private void ShowPopupOk(string header, string body, Action okCallback) {
		m_activePopup = (GameObject) Instantiate(m_popupOkPrefab);
		PopUpPanelOkManager popup = m_activePopup.GetComponent<PopUpPanelOkManager>();
		if (popup != null) {
			popup.Init(this);
			popup.SetData(header, body, okCallback, DefaultClosePopupCallback);
		}
	}
	
	private void DoRestart()
	{
        StartCoroutine(DoRestartCor());
    }
	
    private IEnumerator DoRestartCor()
    {
        // The latch stays held until the scene changes, so back cannot also leave for the menu.
        buttonClicked = true;
        
        //move to alpha 1 and then goto new scene
        m_whitePlane.SetActive(true);
		m_whitePlane.GetComponent<Renderer>().enabled = true;
        // Waits for the half-second fade to white to finish before it shows the loading plane and
        // stops the music.
        yield return StartCoroutine(FadeInRenderer(m_whitePlane.GetComponent<Renderer>(), 0.5f, DefaultDoNothingCallback));
        
        m_loadingPlane.Hide(false);
		
        ServiceLocator.Get.GetService<MusicService>().StopMusic(m_tallyMusic);
        
        StartCoroutine(ShowAdThenGoToGameplay());
    }
    
    private IEnumerator ShowAdThenGoToGameplay() {
        m_isVideoAdDismissed = false;
        // Subscribes before the ad is shown so a dismissal raised during ShowAd_ExitTally still
        // sets the flag. If no ad is shown, the loop is skipped and the scene changes at once;
        // otherwise it waits frame by frame for the dismissal.
        ServiceLocator.Get.GetService<PugAdManager>().CloseRewardVideoEvent += OnVideoAdDismissed;
        bool success = ServiceLocator.Get.GetService<PugAdManager>().ShowAd_ExitTally();
        while (success && !m_isVideoAdDismissed) {
            yield return null;
        }
        // Unsubscribes before the scene change so the ad manager keeps no handler pointing at this
        // screen.
        ServiceLocator.Get.GetService<PugAdManager>().CloseRewardVideoEvent -= OnVideoAdDismissed;
        SceneChangeManager.ChangeSceneNoLoading(2, true);
    }

    void OnVideoAdDismissed() {
        m_isVideoAdDismissed = true;
    }

    
    private void DoShop()
    {
		ServiceLocator.Get.GetService<MusicService>().StopMusic(m_tallyMusic);
		
        // The latch is released before the shop is created, so the tally buttons respond again
        // once their controls are re-enabled.
        buttonClicked = false;
        m_shopManager = (ShopManager)Instantiate(shopManagerPrefab);
        m_shopManager.transform.position = GuiAnchors.instance.center.position;
        
        // Init receives this manager as the shop's parent.
        m_shopManager.Init(this);
		
	}
	
	private void DoMenu()
	{
        ServiceLocator.Get.GetService<MusicService>().StopMusic(m_tallyMusic);

        buttonClicked = false;
        // The ad call's result is not waited on, and the title scene loads right after it.
        ServiceLocator.Get.GetService<PugAdManager>().ShowAd_ExitTally();
        SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
	}

	
	private void TransitionOutDoneGoMenu()
	{
        m_whitePlane.SetActive(true);
        m_whitePlane.GetComponent<Renderer>().enabled = true;
        // DoMenu runs only after the 0.4-second fade to white completes.
        StartCoroutine(FadeInRenderer(m_whitePlane.GetComponent<Renderer>(), 0.4f, DoMenu));
    }
    void OnDestroy() {
		
		// Skips unsubscribing when no service locator is available.
		if (ServiceLocator.Get != null) {
			ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
		}
		
		// Clearing the delegates removes the buttons' references back to this object.
		restartButton.SetValueChangedDelegate(null);
        shopButton.SetValueChangedDelegate(null);
        menuButton.SetValueChangedDelegate(null);
		
        if (m_animSeqController != null) {
            m_animSeqController.CleanUp();
        }

        if (m_activePopup != null) {
            Destroy(m_activePopup);
        }
    }

    /// <summary>
    /// Disables all three buttons for the animation; they are enabled again only after a transition
    /// in, through TallyBoyAnimation.
    /// </summary>
    public void TransitionOut(Action functionToCallOnDone) {
        restartButton.controlIsEnabled = false;
        shopButton.controlIsEnabled = false;
        menuButton.controlIsEnabled = false;		       
        m_animSeqController.TransitionOut(functionToCallOnDone);		
    }
    public void TransitionIn() {
        // Replays the entrance, then runs the boy animation, which also releases the latch.
        m_animSeqController.TransitionIn(TallyBoyAnimation);
    }
	
	public void ShopCloseGotoTally()
	{
        SceneChangeManager.ChangeSceneNoLoading(5, true);
	}
	
	public void ForceShopToReload()
	{
		StartCoroutine(DoForceShopToReload());
	}
	
	/// <summary>
	/// Waits through three end-of-frame points before DoShop creates a new shop.
	/// </summary>
	private IEnumerator DoForceShopToReload()
	{
		//Immediately start the shop loading and then intentionally wait a couple frames before showing the shop.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		DoShop();
	}
	
	
	/// <summary>
	/// Runs after the transition in: it restores input, clears the latch, then starts the picture
	/// sequence.
	/// </summary>
	private void TallyBoyAnimation()
	{
		restartButton.controlIsEnabled = true;
		shopButton.controlIsEnabled = true;
		menuButton.controlIsEnabled = true;
		buttonClicked = false;
		StartCoroutine(DoTallyBoyAnimation());
	}
	
	/// <summary>
	/// The sleeping picture fades out while the awake one fades in. After a 1.5-second hold, the
	/// first renderer gets the rank picture for the same thresholds as Init and fades in while the
	/// second fades out, leaving only the rank picture and hiding the white plane.
	/// </summary>
	private IEnumerator DoTallyBoyAnimation()
	{
		//fade out sprite 1
		StartCoroutine(FadeOutSpriteRenderer(m_boyImage1, m_cinemaFadeTime, DefaultDoNothingCallback));
		
		//fade in sprite 2
		yield return StartCoroutine(FadeInRenderer(m_boyImage2, m_cinemaFadeTime, DefaultDoNothingCallback));
	
		//set boy 1 as invisible
		m_boyImage1.enabled = false;
		
		yield return new WaitForSeconds(1.5f);
		
		//set asset for sprite 1
		if(achievementService.LevelDistance < m_tallyTextThreshold[ 0 ])
		{
			m_boyImage1.sprite = m_rainCloudBoySprite;
			// The new sprite is assigned one frame before its fade-in starts.
			yield return new WaitForEndOfFrame();
			StartCoroutine(FadeInSpriteRenderer(m_boyImage1, m_cinemaFadeTime, DefaultDoNothingCallback));
		}
		else if(achievementService.LevelDistance < m_tallyTextThreshold[ 1 ])
		{
			m_boyImage1.sprite = m_tryingBoySprite;
			yield return new WaitForEndOfFrame();
			StartCoroutine(FadeInSpriteRenderer(m_boyImage1, m_cinemaFadeTime, DefaultDoNothingCallback));
		}
		else if(achievementService.LevelDistance < m_tallyTextThreshold[ 2 ])
		{
			m_boyImage1.sprite = m_drawingBoySprite;
			yield return new WaitForEndOfFrame();
			StartCoroutine(FadeInSpriteRenderer(m_boyImage1, m_cinemaFadeTime, DefaultDoNothingCallback));
		}
		else
		{
			m_boyImage1.sprite = m_realDogBoySprite;
			yield return new WaitForEndOfFrame();
			// Only the top rank plays a sound together with its picture.
			ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_IN_BOYS_ARMS);
			StartCoroutine(FadeInSpriteRenderer(m_boyImage1, m_cinemaFadeTime, DefaultDoNothingCallback));
		}
		
    	//fade out sprite 2
		yield return StartCoroutine(FadeOutSpriteRenderer(m_boyImage2, m_cinemaFadeTime, DefaultDoNothingCallback));
		
		//set boy 2 as invisible
		m_boyImage2.enabled = false;
        // Turns off the white plane that Init showed, now that the sequence is done.
        m_whitePlane.SetActive(false);
		m_whitePlane.GetComponent<Renderer>().enabled = false;
	}
	
	
	// Fades the sprite's alpha to 0 over a given amount of time
    protected IEnumerator FadeOutSpriteRenderer(SpriteRenderer thisRenderer, float duration, Action fadeEndCall) 
	{
        // Forces the renderer visible at alpha 1 first, so the fade always starts from opaque
        // whatever the current colour.
        thisRenderer.enabled = true; 
		
        Color myColor = thisRenderer.color;
        float timer = 0.0f;
        myColor.a = 1.0f;
        thisRenderer.color = myColor;
		
        yield return new WaitForEndOfFrame();

        // Elapsed time is added after each end-of-frame wait. For example, with duration 1 and
        // 0.25-second frames, alpha goes 1, 0.75, 0.5, 0.25 and is then set to exactly 0.
        do
		{
            float alpha = Mathf.Lerp(1.0f, 0.0f, (timer/duration));

            myColor.a = alpha;
            thisRenderer.color = myColor;

            yield return new WaitForEndOfFrame();

            timer += Time.deltaTime;

        } while (timer < duration);

        // The final alpha is set exactly, because the loop's last step stops short of it.
        myColor.a = 0;
        thisRenderer.color = myColor;

        yield return new WaitForEndOfFrame();
		
		
        // The callback runs one frame after the last colour change, and a null callback is
        // allowed.
        if(fadeEndCall != null) 
		{
            fadeEndCall();
        }
    }
	
	/// <summary>
	/// Mirrors FadeOutSpriteRenderer from alpha 0 to 1, with the same frame stepping and the same
	/// exact final value before the callback.
	/// </summary>
	protected IEnumerator FadeInSpriteRenderer(SpriteRenderer thisRenderer, float duration, Action fadeEndCall)
	{
		thisRenderer.enabled = true;
		
		Color myColor = thisRenderer.color;
        float timer = 0.0f;
        myColor.a = 0.0f;
        thisRenderer.color = myColor;
        
        yield return new WaitForEndOfFrame();

        do 
		{
            float alpha = Mathf.Lerp(0.0f, 1.0f, (timer/duration));

            myColor.a = alpha;
            thisRenderer.color = myColor;

            yield return new WaitForEndOfFrame();

            timer += Time.deltaTime;

        } while (timer < duration);

        myColor.a = 1;
        thisRenderer.color = myColor;

        yield return new WaitForEndOfFrame();
		
        if(fadeEndCall != null) 
		{
            fadeEndCall();
        }
	}
}
