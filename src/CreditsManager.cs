/*
 * Runs the credits screen. Init fills a SpriteText from a text asset, records starting heights,
 * wires the back button and the hardware back event, and spawns a pug that walks in two frames
 * later. When the animation sequencer finishes its transition in, the text and its companion
 * objects scroll upward each frame and wrap back to their recorded heights once the text passes a
 * threshold. A tap toggles scrolling. Leaving goes through TransitionOut, whose callback asks the
 * parent menu to build the options screen and then destroys this object, and OnDestroy tears down
 * the pug, the sequencer and both listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; //for List<>

public class CreditsManager : MonoBehaviour
{
    public UIButton3D goBackToOptionsButton;
    public TextAsset m_creditsSource;
    public SpriteText m_creditsDisplay;
    public GameObject[] m_creditsScrollCopyCats;
    public float m_creditsScrollSpeed;
    public UIAnimatorSequencer m_creditsAnimSeq;
    public GameObject m_titlePugPrefab;

    private UIAnimatorSequencerController m_animSeqController;
    private float m_creditsStartY;
    private List<float> m_CopyCatsStartY = new List<float>();
    private bool m_scrolling;
    /// <summary>
    /// Guards against starting the exit transition twice, for example from a button tap followed by
    /// a hardware back press.
    /// </summary>
    private bool buttonClicked;
    private GameObject m_pugInstance;



    public void Init(MainMenuManager parent)
    {
        // The parent is kept so KillMe can rebuild the options screen after this screen leaves.
        parentMainMenu = parent;
        m_creditsDisplay.Text = m_creditsSource.text;
        // This starting height is the reset target when the text wraps and the base for the clamp
        // in TransitionOut.
        m_creditsStartY = m_creditsDisplay.transform.localPosition.y;
        goBackToOptionsButton.SetValueChangedDelegate(GoToOptionsClicked);
        goBackToOptionsButton.transform.parent.gameObject.SetActive(false);

        // ServiceLocator.Get can be null, and then the back-button subscription is skipped;
        // OnDestroy makes the same check before unsubscribing.
        if(ServiceLocator.Get != null)
            ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;

        m_animSeqController = new UIAnimatorSequencerController(m_creditsAnimSeq);
        // Scrolling begins only when the sequencer reports that its transition in is done.
        m_animSeqController.SetTransitionInCallback(StartScrolling);

        // Start heights are stored in array order, so m_CopyCatsStartY[i] pairs with
        // m_creditsScrollCopyCats[i] in the wrap and clamp loops.
        foreach (GameObject catcop in m_creditsScrollCopyCats)
        {
            m_CopyCatsStartY.Add(catcop.transform.localPosition.y);
        }

        buttonClicked = false;

        CreatePug();
    }

    void StartScrolling()
    {
        m_scrolling = true;
    }


    // Update is called once per frame
    void Update()
    {
        // Any mouse or touch release flips scrolling, so a tap pauses or resumes it, and a tap can
        // also start it before the transition-in callback fires.
        if (Input.GetMouseButtonUp(0))
            m_scrolling = !m_scrolling;
        if (m_scrolling)
        {
            Vector3 currentLoc = m_creditsDisplay.transform.localPosition;
            currentLoc.y += m_creditsScrollSpeed * Time.deltaTime;
            m_creditsDisplay.transform.localPosition = currentLoc;
            foreach(GameObject catcop in m_creditsScrollCopyCats)
            {
                Vector3 catcopLoc = catcop.transform.localPosition;
                catcopLoc.y += m_creditsScrollSpeed * Time.deltaTime;
                catcop.transform.localPosition = catcopLoc;
            }
            // Wrap test: with a start y of -500 and a text height of 2000, the right side is 500,
            // so the reset happens once y - 2000 >= 500, which means y has reached 2500.
            if (currentLoc.y - m_creditsDisplay.GetComponent<Renderer>().bounds.size.y >= m_creditsStartY * -1)
            {
                currentLoc.y = m_creditsStartY;
                m_creditsDisplay.transform.localPosition = currentLoc;

                // Companion objects snap back together with the text, so they keep the same
                // offsets from it.
                for (int i = 0; i < m_creditsScrollCopyCats.Length; i++)
                {
                    Vector3 catcopLoc = m_creditsScrollCopyCats[i].transform.localPosition;
                    catcopLoc.y = m_CopyCatsStartY[i];
                    m_creditsScrollCopyCats[i].transform.localPosition = catcopLoc;
                }
            }
        }
    }

    void GoToOptionsClicked(IUIObject btn)
    {
        if (!buttonClicked)
        {
            buttonClicked = true;
            // KillMe runs when the sequencer's transition out finishes.
            TransitionOut(KillMe);
        }
    }

    void KillMe()
    {
        // The options screen is created before this object is destroyed, and OnDestroy then does
        // the teardown.
        parentMainMenu.CreateOptions();
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Removing the back-button handler stops the service from calling into a destroyed object.
        KillPug();
        m_animSeqController.CleanUp();
        goBackToOptionsButton.SetValueChangedDelegate(null);
        if (ServiceLocator.Get != null)
            ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
    }

    void OnBackButtonPressed(int numListeners)
    {
        // The hardware back button acts like the on-screen button, and numListeners is ignored.
        GoToOptionsClicked(null);
    }

    public void TransitionOut(System.Action functionToCallOnDone)
    {
        // Disabling the button blocks further presses while the transition out plays.
        goBackToOptionsButton.controlIsEnabled = false;
        m_animSeqController.TransitionOut(functionToCallOnDone);

        // If the text has scrolled more than 1717 units above its start, the text and its
        // companions are pulled back to start + 1717. For example, a start of -500 clamps them to
        // 1217.
        float transFactor = 1717.0f;
        Vector3 currentLoc = m_creditsDisplay.transform.localPosition;
        if (currentLoc.y > transFactor + m_creditsStartY)
        {
            currentLoc.y = m_creditsStartY + transFactor;
            m_creditsDisplay.transform.localPosition = currentLoc;
            for (int i = 0; i < m_creditsScrollCopyCats.Length; i++)
            {
                Vector3 catcopLoc = m_creditsScrollCopyCats[i].transform.localPosition;
                catcopLoc.y = m_CopyCatsStartY[i] + transFactor;
                m_creditsScrollCopyCats[i].transform.localPosition = catcopLoc;
            }
        }
    }


    private MainMenuManager parentMainMenu { get; set; }

    void CreatePug()
    {
        // At most one pug exists at a time, and KillPug clears the reference so a later call can
        // create it again.
        if (m_pugInstance == null)
        {
            m_pugInstance = GameObject.Instantiate(m_titlePugPrefab) as GameObject;
            m_pugInstance.transform.parent = transform;

            // The start point is 600 units left of the centre-left anchor, but y and z are then
            // overwritten with fixed values, so only the anchor's x carries through.
            Vector3 location = GuiAnchors.instance.centerLeft.localPosition + new Vector3(-600, 0, -500);
            location.y = 105;
            location.z = -250;
            m_pugInstance.transform.localPosition = location;

            // Positioning happens now, while the walk-in is delayed by the coroutine.
            StartCoroutine(WaitThenStartPug());
        }
    }

    IEnumerator WaitThenStartPug()
    {
        // This only causes the pug to appear 2 frames later. It only even needs to appear 2 frames later when the
        // game is paused (like when entering via photo reference)
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The prefab must carry a TitlePug component; without one an error is logged and the pug
        // stays where it was placed.
        TitlePug myCode = m_pugInstance.GetComponent<TitlePug>();
        if (myCode != null)
        {
            // The target is 500 units right of the anchor, so the pug covers 1100 units in x from
            // its start, with 0.5 passed to MoveTo.
            Vector3 location = GuiAnchors.instance.centerLeft.localPosition + new Vector3(500, 0, 0);
            location.y = 105;
            location.z = -250;
            myCode.Play("TripOnly");
            myCode.MoveTo(location, 0.5f);
        }
        else
        {
            Debug.LogError("[" + Time.time + "] - " + GetType() + "::WaitThenStartPug() - TitlePug is configured wrong. Cannot find script.");
        }
    }

    void KillPug()
    {
        if (m_pugInstance != null)
        {
            Destroy(m_pugInstance);
            m_pugInstance = null;
        }
    }

    void TransitionIn()
    {
        // Re-enables the back button and clears the click guard, so the screen can be left again.
        goBackToOptionsButton.controlIsEnabled = true;
        buttonClicked = false;
    }
}
