/*
 * Pops a marker at the GUI's center anchor each time the run distance reaches the next milestone,
 * spaced displayEveryMeters apart. FrameUpdate works as a small state machine: it spawns a
 * location marker for milestones divisible by 1000 or a plain distance marker otherwise, keeps it
 * up for displayForSeconds, plays its exit animation, and destroys it once that animation stops.
 * Init must run before FrameUpdate, which reads the cached gameplay manager. Exit stops spawning
 * and destroys any marker still alive.
 */
using UnityEngine;
using QuameVio.Localization;

public sealed class DistanceMarkerGUI : MonoBehaviour 
{
    public DistanceMarker distanceMarkerPrefab;
    public LocationMarker locationMarkerPrefab;
    public LocationManager locationManager;
    /// <summary>
    /// With 500, milestones fall at 500, 1000, 1500 and so on, and 1000 and 2000 get location
    /// markers. With a spacing like 300, only multiples of 3000 would.
    /// </summary>
    public int displayEveryMeters = 500;
    public float displayForSeconds = 3.0f;

    private GameplayManager m_gameplayManager;
    private int m_nextMilestone;
    private bool m_isDisplayed;
    private bool m_locationIsDisplayed;
    private float m_displayEndTime;
    private bool m_needToDisableDistanceAnimation = false;
    private bool m_needToDisableLocationAnimation = false;
    private DistanceMarker m_distanceObject;
    private LocationMarker m_locationObject;
    /// <summary>
    /// Set by Exit so FrameUpdate spawns nothing after m_gameplayManager has been cleared.
    /// </summary>
    private bool shuttingDown { get; set; }
    private static string DISTANCE_MARKER_ID = "distance_marker_meters";
    private static string DEFAULT_MARKER_ID = "coins_lowercase";
    
    public void Init()
    {
        this.transform.parent = GuiAnchors.instance.center;
        this.transform.localPosition = Vector3.zero;
        m_nextMilestone = displayEveryMeters;
        m_gameplayManager = GameplayManager.instance;
        m_needToDisableLocationAnimation = m_needToDisableDistanceAnimation = false;
        m_locationIsDisplayed = false;
        shuttingDown = false;
    }
    
    public void FrameUpdate()
    {
        // Only one marker is up at a time, and the milestone advances by one step per display. If
        // distance jumps past several milestones, they appear one after another, one per display
        // cycle.
        if (!shuttingDown && !m_isDisplayed && m_gameplayManager.distanceThisRun >= m_nextMilestone)
        {
            // Range(int, int) excludes its maximum, so sound is 0 or 1 and picks between the two
            // popup sounds.
            int sound = UnityEngine.Random.Range(0,2);
            
            if(sound == 0) ServiceLocator.Get.GetService<AudioService>().PlaySound( AudioSingletonEnum.DISTANT_MARKER_POPUP_1 );
            else ServiceLocator.Get.GetService<AudioService>().PlaySound( AudioSingletonEnum.DISTANT_MARKER_POPUP_2 );
            if (UseLocationMarker(m_nextMilestone))
            {
                m_locationObject = (LocationMarker)Instantiate(locationMarkerPrefab);
                m_locationObject.transform.parent = this.transform;
                m_locationObject.transform.localPosition = Vector3.zero;
                m_locationObject.animationToPlay.Play( m_locationObject.appearAnimationName );

                // The location name uses the font of DEFAULT_MARKER_ID, while the number below
                // uses the font of DISTANCE_MARKER_ID.
                m_locationObject.locationText.SetFont( FontManager.GetFontTextAsset( LabelManager.GetFontID(DEFAULT_MARKER_ID) ), FontManager.GetFontMaterial( LabelManager.GetFontID(DEFAULT_MARKER_ID) ) );
                m_locationObject.locationText.Text = LabelManager.GetTextID( locationManager.GetLocationName() );

                m_locationObject.distanceText.SetFont( FontManager.GetFontTextAsset( LabelManager.GetFontID(DISTANCE_MARKER_ID) ), FontManager.GetFontMaterial( LabelManager.GetFontID(DISTANCE_MARKER_ID) ) );
                m_locationObject.distanceText.Text = m_nextMilestone.ToString();

                m_locationIsDisplayed = true;
                // For the "zh" language, both texts get double the character sizes of the other
                // branch (120 and 80 against 60 and 40). After each size change, the text is
                // assigned again and its mesh, camera and size are recalculated.
                if ( LabelManager.GetLanguageID() == "zh" ) { 
	                m_locationObject.distanceText.SetCharacterSize(120f);
					m_locationObject.distanceText.Text = m_locationObject.distanceText.Text;
					m_locationObject.distanceText.UpdateMesh();
					m_locationObject.distanceText.UpdateCamera();
					m_locationObject.distanceText.CalcSize();

	                m_locationObject.MText.SetCharacterSize( 80f );
					m_locationObject.MText.Text = m_locationObject.MText.Text;
					m_locationObject.MText.UpdateMesh();
					m_locationObject.MText.UpdateCamera();
					m_locationObject.MText.CalcSize();
                } else {
	                m_locationObject.distanceText.SetCharacterSize(60f);
					m_locationObject.distanceText.Text = m_locationObject.distanceText.Text;
					m_locationObject.distanceText.UpdateMesh();
					m_locationObject.distanceText.UpdateCamera();
					m_locationObject.distanceText.CalcSize();

	                m_locationObject.MText.SetCharacterSize( 40f );
					m_locationObject.MText.Text = m_locationObject.MText.Text;
					m_locationObject.MText.UpdateMesh();
					m_locationObject.MText.UpdateCamera();
					m_locationObject.MText.CalcSize();
                }
            }
            else
            {
                m_distanceObject = (DistanceMarker)Instantiate(distanceMarkerPrefab);
                m_distanceObject.transform.parent = this.transform;
                m_distanceObject.transform.localPosition = Vector3.zero;
                m_distanceObject.animationToPlay.Play( m_distanceObject.appearAnimationName );
                
				m_distanceObject.distanceText.SetFont( FontManager.GetFontTextAsset( LabelManager.GetFontID(DISTANCE_MARKER_ID) ), FontManager.GetFontMaterial( LabelManager.GetFontID(DISTANCE_MARKER_ID) ) );
				m_distanceObject.distanceText.Text = m_nextMilestone.ToString();
                // The sizing here matches the location-marker branch, applied to the plain
                // distance marker.
                if ( LabelManager.GetLanguageID() == "zh" ) { 
	                m_distanceObject.distanceText.SetCharacterSize(120f);
					m_distanceObject.distanceText.Text = m_distanceObject.distanceText.Text;
					m_distanceObject.distanceText.UpdateMesh();
					m_distanceObject.distanceText.UpdateCamera();
					m_distanceObject.distanceText.CalcSize();

	                m_distanceObject.MText.SetCharacterSize( 80f );
					m_distanceObject.MText.Text = m_distanceObject.MText.Text;
					m_distanceObject.MText.UpdateMesh();
					m_distanceObject.MText.UpdateCamera();
					m_distanceObject.MText.CalcSize();
                } else {
	                m_distanceObject.distanceText.SetCharacterSize(60f);
					m_distanceObject.distanceText.Text = m_distanceObject.distanceText.Text;
					m_distanceObject.distanceText.UpdateMesh();
					m_distanceObject.distanceText.UpdateCamera();
					m_distanceObject.distanceText.CalcSize();

	                m_distanceObject.MText.SetCharacterSize( 40f );
					m_distanceObject.MText.Text = m_distanceObject.MText.Text;
					m_distanceObject.MText.UpdateMesh();
					m_distanceObject.MText.UpdateCamera();
					m_distanceObject.MText.CalcSize();
                }
            }

            m_nextMilestone += displayEveryMeters;
            // The display window counts from Time.time. For example, a marker shown at 12.0 with
            // 3.0 seconds starts exiting on the first frame after 15.0.
            m_displayEndTime = Time.time + displayForSeconds;
            m_isDisplayed = true;
        }
        else if (m_isDisplayed && Time.time > m_displayEndTime)
        {
            // m_locationIsDisplayed records which of the two marker kinds is up, so the right one
            // is dismissed.
            if (m_locationIsDisplayed)
            {
                m_locationObject.animationToPlay.Play(m_locationObject.disappearAnimationName);
                m_locationIsDisplayed = false;
                m_needToDisableLocationAnimation = true;
            }
            else
            {
                m_distanceObject.animationToPlay.Play(m_distanceObject.disappearAnimationName);
                m_needToDisableDistanceAnimation = true;
            }

            m_isDisplayed = false;
        }

        // Destruction waits until the exit animation has stopped playing, so the animation runs to
        // its end.
        if(m_needToDisableLocationAnimation && !m_locationObject.animationToPlay.isPlaying)
        {
            Destroy(m_locationObject.gameObject);
            m_locationObject = null;
            m_needToDisableLocationAnimation = false;
        }

        if(m_needToDisableDistanceAnimation && !m_distanceObject.animationToPlay.isPlaying)
        {
            Destroy(m_distanceObject.gameObject);
            m_distanceObject = null;
            m_needToDisableDistanceAnimation = false;
        }
    }
    
    public void Exit()
    {
        shuttingDown = true;
        m_gameplayManager = null;

        if (m_locationObject != null)
        {
            Destroy(m_locationObject.gameObject);
            m_locationObject = null;
        }

        if (m_distanceObject != null)
        {
            Destroy(m_distanceObject.gameObject);
            m_distanceObject = null;
        }

        if (m_isDisplayed)
        {
            m_isDisplayed = false;
        }

        // Resetting the milestone makes the next run count from the first milestone again.
        m_nextMilestone = displayEveryMeters;
    }

    bool UseLocationMarker(int distanceToCheck)
    {
        // For example, 1000 and 2000 give true, while 500 and 1500 give false.
        if (distanceToCheck % 1000 == 0)
        {
            return true;
        }
        return false;
    }
}
