/*
 * Runs the title screen. Init sets up the purchase service if it is not yet enabled, wires the
 * menu buttons, and joins the button, title and town sequencers into one controller; buttons stay
 * disabled until the title pug has walked in. Each menu press disables input, walks the pug out
 * and runs the sequencers out, then hands off to game start, the shop or options. Those screens
 * come back through TransitionIn or ShopCloseGotoMenu. The buttonClicked flag and the controls'
 * enabled flags together keep a second press from starting a second transition. MainMenuView only
 * exposes scene references through read-only properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuManager : Manager 
{
	public Animation m_cameraAnimation;
	public AnimationClip m_cliptoPlayTownZoom;
	public AnimationClip m_cliptoPlayBoyZoom;

	/// <summary>
	/// Assigned in Awake only when AppStartup.APP_STARTED is already true, and every Init, Update
	/// and Exit path reads it.
	/// </summary>
	MainMenuView view { get; set; }
	UIAnimatorSequencerController m_animSeqController = null;
	OptionsPresenter m_optionsPresenter = null;
	CreditsManager m_creditsManager	= null;
	ShopManager m_shopManager = null;
	/// <summary>
	/// Null means the pug has not entered, or was removed by KillPug; TransitionInDoneCallback uses
	/// this to choose between spawning and walking the pug in, or just enabling the buttons.
	/// </summary>
	TitlePug m_titlePugInstance = null;
    /// <summary>
    /// Frame countdown set to 4 in Init. Update decrements it before testing it, so the values run
    /// 4→3→2→1, music starts on the third Update, and the countdown then stays at 0.
    /// </summary>
    int musicStartDelay;

    /// <summary>
    /// Set by HandleWindowSizeChanged and read each frame in Update to create, rescale or destroy
    /// the notice.
    /// </summary>
    bool unsnapNoticeNeedsUpdate { get; set; }
    bool unsnapNoticeIsVisible { get; set; }
    UnsnapNotice unsnapNotice { get; set; }

    /// <summary>
    /// Stops Init from running twice, and makes the second Exit a no-op, since LoadNewLevel calls
    /// Exit and OnDestroy calls it again.
    /// </summary>
    private bool m_initialized;

    /// <summary>
    /// A stored 0, or no stored value, means the thanks popup and its gift items have not been
    /// given yet.
    /// </summary>
    const string firstTimeUpdateKey = "first_time_v1.2";

    /// <summary>
    /// Handed to the purchase service's InitService together with the SKU list.
    /// </summary>
    string GOOGLE_PLAY_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    // Use this for initialization
    void Awake() 
	{
        // if our startup routine has not been spawnned from the bootstrap scene, do it here
        if (!AppStartup.APP_STARTED)
        {
            // Returning here leaves view unassigned.
            AppStartup.Init();
            return;
        }

		view = GetComponent<MainMenuView>();
	}

	void Start()
	{
        // Init does not read parentMaster, so null is accepted.
        Init(null);
	}

    public override void Init(HierarchyFrameUpdate parentMaster)
	{
        if(m_initialized)
        {
            Debug.Log("[" + Time.time + "] MainMenuManager is being asked to Init, but it has already initalized.");
            return;
        }

        // Purchase setup runs only while the service reports purchases disabled.
        if (!ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>().PurchaseEnabled())
        {
            //Parse skus to pass to service
            List<string> skus = new List<string>();
            foreach (IAPItem iapItem in ServiceLocator.Get.GetService<InventoryService>().IAPList)
            {
                // Only real-money items that have a non-empty store SKU are sent; every other item
                // is skipped.
                if (iapItem.isRealMoney && iapItem.m_amazonAppStoreSKU != string.Empty)
                {
                    skus.Add(iapItem.m_amazonAppStoreSKU);
                }
            }

            bool AmazonPromoVersion = false;
            // Initialize Purchase Service
            ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>().InitService(skus.ToArray(),  GOOGLE_PLAY_KEY, AmazonPromoVersion, (bool success) =>
            {

                // The callback only logs the result; Init carries on without waiting for it.
                Debug.LogWarning("PurchaseService Init returned. Success = " + success);
                return;
            });
        }

        ServiceLocator.Get.GetService<PugRunAchievementService>().AppStartUp();
        ServiceLocator.Get.GetService<PushNotificationReceiverService>().SetApplicationBadgeCount(0);

        musicStartDelay = 4;
		
		// Both mushroom buttons share one handler.
		view.startButton.SetValueChangedDelegate( OnStartClicked );
		view.shopButton.SetValueChangedDelegate( OnShopClicked );
		view.optionsButton.SetValueChangedDelegate( OnOptionsClicked );
        view.mushroom1.SetValueChangedDelegate( OnMushroomClick );
        view.mushroom2.SetValueChangedDelegate( OnMushroomClick );

		// The button sequencer is the primary one; title and town join as generic sequences, so a
		// single TransitionIn or TransitionOut drives all three and finishes in the given
		// callback.
		m_animSeqController = new UIAnimatorSequencerController( view.buttonAnimSequencer );
		m_animSeqController.AddGenericAnimSequence( view.titleAnimSequencer );
		m_animSeqController.AddGenericAnimSequence( view.townAnimSequencer );
        m_animSeqController.SetTransitionInCallback(new System.Action(this.TransitionInDoneCallback));

        gameObject.SetActive(true); // Needs to happen AFTER animSequencer is setup.

        //Turn off whitefade in case it's been externally enabled
        view.whitePlane.GetComponent<Renderer>().enabled = false;
        view.whitePlane.SetActive(false);
        
        // Reset so the first press after Init is accepted once the buttons are enabled.
        buttonClicked = false;

        TerrainLoader.instance.LoadLevelsImmediately( 1 );  // Initial Terrain chunk creation, for GUI snap.

		// Input stays off until TransitionInDoneCallback or WaitThenSendPug turns it back on after
		// the pug entrance.
		view.startButton.controlIsEnabled = false;
		view.shopButton.controlIsEnabled = false;
		view.optionsButton.controlIsEnabled = false;
        view.mushroom1.controlIsEnabled = false;
        view.mushroom2.controlIsEnabled = false;

        // Only the language ID "zh" shows the second logo; any other ID shows the first.
        if( QuameVio.Localization.LabelManager.GetLanguageID() == "zh" ){
            view.logoEn.SetActive(false);
            view.logoZh.SetActive(true);
        } else {
            view.logoEn.SetActive(true);
            view.logoZh.SetActive(false);
        }

        UpdateNewMarker();
        DisplayPopUps();

        // Removed again in Exit, so the handler is not left on the service after teardown.
        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += this.OnBackButtonPressed;
        view.socialGamingPresenter.GoWith( new SocialGamingModel() );
        view.socialGamingPresenter.TitleTransitionIn();

        m_initialized = true;
    }

    /// <summary>
    /// Runs only while the stored key is still 0. It shows the thanks popup under this manager,
    /// grants one "Boost3" and one "Revive3" utility, saves the inventory, and then sets the key to
    /// 1 so later launches skip all of it.
    /// </summary>
    private void DisplayPopUps(){

        if(PlayerPrefs.GetInt(firstTimeUpdateKey, 0) == 0 ){
            PopUpPanelThanks popup = Instantiate(view.thanksPopUpPrefab) as PopUpPanelThanks;
            popup.transform.parent = transform;
		    popup.transform.localPosition = Vector3.zero;
            popup.Init();

            ServiceLocator.Get.GetService<InventoryService>().AddUtility("Boost3");
            ServiceLocator.Get.GetService<InventoryService>().AddUtility("Revive3");
            ServiceLocator.Get.GetService<InventoryService>().SaveState();

            PlayerPrefs.SetInt(firstTimeUpdateKey, 1);
        }
    
    }

	/// <summary>
	/// Each frame, Update advances the music countdown and applies the unsnap notice state.
	/// </summary>
	void Update()
	{
        if(musicStartDelay > 0)
        {
            musicStartDelay--;
        }

        if (musicStartDelay == 1 && !ServiceLocator.Get.GetService<MusicService>().IsPlaying(view.mainMenuMusic) )
        {
            ServiceLocator.Get.GetService<MusicService>().PlayMusic(view.mainMenuMusic);
        }

        // While visible, the notice is created on first need and rescaled to the GUI camera on
        // every flagged frame; when hidden, an existing notice is destroyed.
        if (unsnapNoticeNeedsUpdate)
        {
            if (unsnapNoticeIsVisible)
            {
                if (unsnapNotice == null)
                {
                    unsnapNotice = Instantiate(view.unsnapNoticePrefab, transform.position, Quaternion.identity) as UnsnapNotice;
                }
                unsnapNotice.Rescale(GuiAnchors.instance.GUICamera);
            }
            else if (unsnapNotice != null)
            {
                Destroy(unsnapNotice.gameObject);
            }
        }
	}

    /// <summary>
    /// A count of 3 shows the badge with the text "3"; a count of 0 or less hides both the text and
    /// the icon.
    /// </summary>
    private void UpdateNewMarker(){

        int returnedNewItems = ServiceLocator.Get.GetService<InventoryService>().GetNewItemCount();

        if( returnedNewItems > 0 ){
            view.newBadgeText.Hide( false );
            view.newBadgeIcon.enabled = true;
            view.newBadgeText.Text = returnedNewItems.ToString();
        }else{
            view.newBadgeText.Hide( true );
            view.newBadgeIcon.enabled = false;
        }
    }

    /// <summary>
    /// Removes any options presenter first, unsubscribing its events before destroying it so it
    /// cannot call back into this manager. It then refreshes the badge and runs the sequencers in,
    /// ending in TransitionInDoneCallback, which respawns the pug if it was removed.
    /// </summary>
    public void TransitionIn() // Must be public to be published to Delegate Method (for AnimatorSequencer)"UpwardMotionTitle" On Animation Clips in Inspector
	{
        if (m_optionsPresenter != null)
        {
            m_optionsPresenter.MainMenuRequested -= this.TransitionIn;
            m_optionsPresenter.CreditsRequested -= this.CreateCredits;
            m_optionsPresenter.Unbind();
            Destroy(m_optionsPresenter.gameObject);
            m_optionsPresenter = null;
        }

        UpdateNewMarker();
		m_animSeqController.TransitionIn( new System.Action(this.TransitionInDoneCallback) );
        view.socialGamingPresenter.TitleTransitionIn();
        buttonClicked = false;
	}

	/// <summary>
	/// Disables every control at once so no press lands during the coroutine, then starts the out
	/// sequence.
	/// </summary>
	public void TransitionOut(System.Action doneCallback)
	{
		view.startButton.controlIsEnabled = false;
		view.shopButton.controlIsEnabled = false;
		view.optionsButton.controlIsEnabled = false;
        view.mushroom1.controlIsEnabled = false;
        view.mushroom2.controlIsEnabled = false;
        StartCoroutine(DoTransitionOut(doneCallback));
	}

	/// <summary>
	/// The pug gets 0.5 s to walk out and the wait is 0.6 s, so it is gone before the social panel
	/// and sequencers animate out. doneCallback runs when the sequencer finishes.
	/// </summary>
	IEnumerator DoTransitionOut(System.Action doneCallback)
	{

        PugAnimOut(0.5f);

        yield return new WaitForSeconds(0.6f);

        view.socialGamingPresenter.TitleTransitionOut(); 

        m_animSeqController.TransitionOut( doneCallback );
	}

	/// <summary>
	/// The terrain reload runs on every press, but only the first press while buttonClicked is
	/// false logs the event and starts the game transition.
	/// </summary>
	void OnStartClicked( IUIObject btn )
	{
        TerrainLoader.instance.LoadLevelsImmediately( 1 ); // DO NOT REMOVE!!! Fixes TERRAIN CHUNK bug where chunks become offset after a chcunk is loaded when a loading screen was not displayed and only when a route change happens. 
        
        if (!buttonClicked)
        {
            ServiceLocator.Get.GetService<FlurryService>().LogEvent("MainMenu - Play");
            buttonClicked = true;
            TransitionOut( new System.Action(this.TransitionOutDoneCallbackLoadGame) );
        }
	}
	
	/// <summary>
	/// Same guard as the start button; the transition ends in LoadShop.
	/// </summary>
	void OnShopClicked( IUIObject btn )
	{
        TerrainLoader.instance.LoadLevelsImmediately( 1 ); // DO NOT REMOVE!!! Fixes TERRAIN CHUNK bug where chunks become offset after a chcunk is loaded when a loading screen was not displayed and only when a route change happens. 
		
        if (!buttonClicked)
        {
            ServiceLocator.Get.GetService<FlurryService>().LogEvent("MainMenu - Shop");
            buttonClicked = true;
            TransitionOut( new System.Action(this.LoadShop) );
        }
	}

	/// <summary>
	/// Same guard as the start button; the transition ends in opening options.
	/// </summary>
	void OnOptionsClicked( IUIObject btn )
	{
        TerrainLoader.instance.LoadLevelsImmediately( 1 ); // DO NOT REMOVE!!! Fixes TERRAIN CHUNK bug where chunks become offset after a chcunk is loaded when a loading screen was not displayed and only when a route change happens. 

        if (!buttonClicked)
        {
            ServiceLocator.Get.GetService<FlurryService>().LogEvent("MainMenu - Options");
            buttonClicked = true;
            TransitionOut( new System.Action(this.TransitionOutDoneCallbackOpenOptions) );
        }
	}

    void OnMushroomClick(IUIObject btn)
    {
       
    }

    /// <summary>
    /// Clearing the flag lets the menu accept a new press.
    /// </summary>
    void DefaultClosePopupCallback(){
        buttonClicked = false;
    }

    /// <summary>
    /// Quits only when this manager is the sole listener (count 1); with any other count it does
    /// nothing.
    /// </summary>
    void OnBackButtonPressed(int numListeners)
    {
        if (numListeners == 1)
        {
            Application.Quit();
        }
    }

    private void OnDestroy()
    {
        Exit();
    }

    /// <summary>
    /// Undoes Init: it clears the button delegates, destroys mushroom1, leaves the back-button
    /// event, cleans up the sequencer, and destroys the town sequencer and any shop or options
    /// instance.
    /// </summary>
    public override void Exit()
    {
        if (m_initialized)
        {
            Debug.Log("{" +  Time.realtimeSinceStartup + "} MainMenuManager.Exit() is running.");
            
            view.startButton.SetValueChangedDelegate(null);
            view.shopButton.SetValueChangedDelegate(null);
            view.optionsButton.SetValueChangedDelegate(null);

            if (view.mushroom1 != null)
            {
                view.mushroom1.SetValueChangedDelegate(null);
                GameObject.Destroy(view.mushroom1.gameObject);
            }
            view.mushroom2.SetValueChangedDelegate(null);

            BackButtonService backButtonService = ServiceLocator.Get.GetService<BackButtonService>();
            // The service is null-checked before unsubscribing.
            if (backButtonService != null)
            {
                backButtonService.BackButtonPressedEvent -= this.OnBackButtonPressed;
            }
           
            m_animSeqController.CleanUp();
           
            Destroy(view.townAnimSequencer.gameObject);

            if (m_shopManager != null)
            {
                Destroy(m_shopManager.gameObject);
                m_shopManager = null;
            }
            if (m_optionsPresenter != null)
            {
                Destroy(m_optionsPresenter.gameObject);
                m_optionsPresenter = null;
            }

            m_initialized = false;
        }
    }

    /// <summary>
    /// Shows the notice when width/height falls below 0.8: 720x1280 gives 0.5625 and shows it,
    /// while 700x800 gives 0.875 and hides it. Update applies the change.
    /// </summary>
    private void HandleWindowSizeChanged(Vector2 newWindowSize)
    {
        Debug.Log("[" + Time.time + "] MainMenuManager got newWindowSize: " + newWindowSize.ToString());
 
        // Check for a 0 denominator
        if (newWindowSize.y == 0f)
        {
            Debug.LogWarning("[" + Time.time + "] Received unexpected newWindowSize.y == 0.");
            newWindowSize.y = 0.001f; // a very small number that is possible to get (With a rounding error?) without being 0
        }

        float windowSizeRatio = newWindowSize.x / newWindowSize.y;

        // Maximum device ratio of 480/800 ~= 0.6f will show the warning
        if (windowSizeRatio < 0.8f)
        {
            unsnapNoticeIsVisible = true;
        }
        else
        {
            unsnapNoticeIsVisible = false;
        }

        unsnapNoticeNeedsUpdate = true;
    }

	/// <summary>
	/// Game start path: remove the pug, fade the white plane in, then load the level.
	/// </summary>
	void TransitionOutDoneCallbackLoadGame()
	{
        KillPug();
        StartCoroutine(StartGameSequence());

	}

    IEnumerator StartGameSequence(){
        view.whitePlane.SetActive(true);
        // The fade lasts as long as the town zoom clip, and the level load waits for the nested
        // coroutine to finish.
        yield return StartCoroutine( FadeInRenderer(view.whitePlane.GetComponent<Renderer>(), CameraAnimationTownDuration(), new System.Action( DefaultDoNothingCallback) ));

        LoadNewLevel();
    }

    /// <summary>
    /// Falls back to 0.5 s when no town clip is assigned.
    /// </summary>
    float CameraAnimationTownDuration(){
        if (m_cliptoPlayTownZoom != null)
        {
            return m_cliptoPlayTownZoom.length;
        }

        return 0.5f;
    }

	void TransitionOutDoneCallbackOpenOptions()
	{
        CreateOptions();
        KillPug();
	}

    /// <summary>
    /// Its events route "back to menu" to TransitionIn and "credits" to CreateCredits; both
    /// handlers are unsubscribed before the presenter is destroyed.
    /// </summary>
    public void CreateOptions(){
        m_optionsPresenter = Instantiate(view.optionsManagerPrefab) as OptionsPresenter;
        m_optionsPresenter.transform.position = transform.position;
        m_optionsPresenter.MainMenuRequested += this.TransitionIn;
        m_optionsPresenter.CreditsRequested += this.CreateCredits;
        m_optionsPresenter.Go();
    }

    /// <summary>
    /// Tears down the options presenter the same way TransitionIn does, then places the credits
    /// under this manager at z -60 and passes itself to the credits' Init.
    /// </summary>
    public void CreateCredits(){
        if (m_optionsPresenter != null)
        {
            m_optionsPresenter.MainMenuRequested -= this.TransitionIn;
            m_optionsPresenter.CreditsRequested -= this.CreateCredits;
            m_optionsPresenter.Unbind();
            Destroy(m_optionsPresenter.gameObject);
            m_optionsPresenter = null;
        }

        m_creditsManager = Instantiate( view.creditsManagerPrefab ) as CreditsManager;
        m_creditsManager.transform.parent = transform;
        m_creditsManager.transform.localPosition = new Vector3(0.0f, 0.0f, -60.0f);
        m_creditsManager.Init(this);
    }

	public void ShopCloseGotoMenu()
	{
        TransitionIn();
	}

    /// <summary>
    /// Skips TransitionOut, since the shop opens only after TransitionOut and KillPug have already
    /// run.
    /// </summary>
    public void ShopCloseGotoGame()
    {
        StartCoroutine(StartGameSequence());
    }

    /// <summary>
    /// Exit runs before the view and this object are destroyed, then the scene changes to index 3
    /// without a loading screen.
    /// </summary>
    void LoadNewLevel()
    {
        TerrainLoader.instance.LoadLevelsImmediately( 1 ); // DO NOT REMOVE!!! Fixes TERRAIN CHUNK bug where chunks become offset after a chcunk is loaded when a loading screen was not displayed and only when a route change happens. 

        Exit();
        Destroy( view );
        Destroy( gameObject );

        SceneChangeManager.ChangeSceneNoLoading(3, true);
    }

	/// <summary>
	/// The shop is parented under this manager at its origin and receives this manager through
	/// Init.
	/// </summary>
	void LoadShop()
	{ 
		KillPug();
		
		m_shopManager = Instantiate( view.shopManagerPrefab ) as ShopManager;
		m_shopManager.transform.parent = transform;
		m_shopManager.transform.localPosition = Vector3.zero;
		m_shopManager.Init(this);
	}

    public void ForceShopToReload() {
        StartCoroutine(DoForceShopToReload());
    }

    /// <summary>
    /// Waits for two frame ends, then creates a new shop with LoadShop, which overwrites
    /// m_shopManager with the new instance.
    /// </summary>
    IEnumerator DoForceShopToReload() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        LoadShop();
    } 

    /// <summary>
    /// Set by the first menu press; cleared whenever the menu becomes usable again.
    /// </summary>
    bool buttonClicked { get; set; }

	/// <summary>
	/// On first entry, or after KillPug, it spawns the pug and lets WaitThenSendPug enable the
	/// buttons; otherwise it enables them right away.
	/// </summary>
	void TransitionInDoneCallback()
	{
        if (m_titlePugInstance == null)
        {
            m_titlePugInstance = Instantiate(view.titlePugPrefab) as TitlePug;
            m_titlePugInstance.transform.parent = transform;

            Vector3 startingLocation = view.pugStartTransform.position;
            // Takes x and y from the start marker but keeps the manager's depth.
            startingLocation.z = transform.position.z;
            m_titlePugInstance.transform.position = startingLocation;

            StartCoroutine(WaitThenSendPug());
        }
        else
        {
            view.startButton.controlIsEnabled = true;
            view.shopButton.controlIsEnabled = true;
            view.optionsButton.controlIsEnabled = true;
            view.mushroom1.controlIsEnabled = true;
            view.mushroom2.controlIsEnabled = true;
            buttonClicked = false;
        }
	}

    /// <summary>
    /// After one frame end, 0.25 s and another frame end, the pug trips to local position (0,
    /// 95.87) over 0.5 s. The buttons are enabled 0.6 s later, once the move is over.
    /// </summary>
    IEnumerator WaitThenSendPug()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForEndOfFrame();

        TitlePug myCode = m_titlePugInstance.GetComponent<TitlePug>();

        Vector3 newPosition = m_titlePugInstance.transform.localPosition;
        newPosition.x = 0F;
        newPosition.y = 95.87f;

        myCode.Play("TripOnly");
        myCode.MoveTo(newPosition, 0.5f);

        yield return new WaitForSeconds(0.6f);

        view.startButton.controlIsEnabled = true;
        view.shopButton.controlIsEnabled = true;
        view.optionsButton.controlIsEnabled = true;
        view.mushroom1.controlIsEnabled = true;
        view.mushroom2.controlIsEnabled = true;
        buttonClicked = false;
    }

    /// <summary>
    /// Moves the pug to the end marker over howLong seconds; if the pug instance is null, it logs
    /// an error instead.
    /// </summary>
    void PugAnimOut(float howLong){

        if (m_titlePugInstance != null)
        {
            Vector3 targetPosition = view.pugEndTransform.position;

            m_titlePugInstance.Play("TripOnly");
            m_titlePugInstance.MoveTo(targetPosition, howLong);
        }
        else
        {
            Debug.LogError("[" + Time.time + "] - " + GetType() + "::PugAnimOut() - TitlePug is configured wrong. Cannot find script.");
        }
    }

    /// <summary>
    /// Nulling the field makes the next TransitionInDoneCallback spawn a fresh pug.
    /// </summary>
    void KillPug(){
        if (m_titlePugInstance != null)
        {
            GameObject.Destroy(m_titlePugInstance.gameObject);
            m_titlePugInstance = null;
        }
    }

    /// <summary>
    /// isPaused is not checked, so the reload runs on both pause and resume.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        TerrainLoader.instance.LoadLevelsImmediately( 1 ); // DO NOT REMOVE!!!
    }
}

/// <summary>
/// Holds the menu's scene references and exposes each one through a read-only property.
/// </summary>
public class MainMenuView : MBView{

	public UIButton3D m_startButton;
	public UIButton3D m_optionsButton;
	public UIButton3D m_shopButton;

	public OptionsPresenter m_optionsManagerPrefab;
	public CreditsManager m_creditsManagerPrefab;
	public ShopManager m_shopManagerPrefab;
    public PopUpPanelThanks m_thanksPopUpPrefab;

	public UIAnimatorSequencer m_buttonAnimSequencer;
	public UIAnimatorSequencer m_titleAnimSequencer;
    public UIAnimatorSequencer m_townAnimSequencer;
	public GameObject m_whitePlane;
	
	public AudioClip m_mainMenuMusic;

	public TitlePug m_titlePugPrefab;
	public Transform m_pugStartTransform;
	public Transform m_pugEndTransform;

    public UIButton3D m_mushroom1;
    public UIButton3D m_mushroom2;

    public GameObject m_logoEn;
    public GameObject m_logoZh;

    public SpriteText m_newBadgeText;
    public Renderer m_newBadgeIcon;

    public UnsnapNotice m_unsnapNoticePrefab;

    public SocialGamingPresenter m_socialGamingPresenter;

    public UIButton3D startButton{
        get{ return m_startButton; }
    }

    public UIButton3D optionsButton{
        get{ return m_optionsButton; }
    }

    public UIButton3D shopButton{
        get { return m_shopButton; }
    }

    public OptionsPresenter optionsManagerPrefab{
        get{ return m_optionsManagerPrefab; }
    }

    public CreditsManager creditsManagerPrefab{
        get{ return m_creditsManagerPrefab; }
    }

    public ShopManager shopManagerPrefab{
        get { return m_shopManagerPrefab; }
    }

    public PopUpPanelThanks thanksPopUpPrefab{
        get{ return m_thanksPopUpPrefab; }
    }

    public UIAnimatorSequencer buttonAnimSequencer{
        get { return m_buttonAnimSequencer; }
    }

    public UIAnimatorSequencer titleAnimSequencer{
        get { return m_titleAnimSequencer; }
    }

    public UIAnimatorSequencer townAnimSequencer{
        get { return m_townAnimSequencer; }
    }

    public GameObject whitePlane{
        get { return m_whitePlane; }
    }

    public AudioClip mainMenuMusic{
        get { return m_mainMenuMusic; }
    }

    public TitlePug titlePugPrefab{
        get { return m_titlePugPrefab; }
    }

    public Transform pugStartTransform{
        get { return m_pugStartTransform; }
    }

    public Transform pugEndTransform{
        get { return m_pugEndTransform; }
    }

    public UIButton3D mushroom1{
        get { return m_mushroom1; }
    }

    public UIButton3D mushroom2{
        get { return m_mushroom2; }
    }

    public GameObject logoEn{
        get { return m_logoEn; }
    }

    public GameObject logoZh{
        get { return m_logoZh; }
    }

    public SpriteText newBadgeText{
        get { return m_newBadgeText; }
    }

    public Renderer newBadgeIcon{
        get { return m_newBadgeIcon; }
    }

    public UnsnapNotice unsnapNoticePrefab
    {
        get { return m_unsnapNoticePrefab; }
    }

    public SocialGamingPresenter socialGamingPresenter{
        get { return m_socialGamingPresenter; }
    }

}
