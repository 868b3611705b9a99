/*
 * Shows a text-only yes/no popup during play. Init plays the popup sound, hooks the buttons and
 * pins the panel to the centre GUI anchor. SetData localizes the header and description, each with
 * the font tied to its own ID, stores the callbacks and subscribes to the back button. Once six
 * frames have passed, Update checks a fresh click or touch by raycasting from the GUI camera
 * against each button's collider, and it also reads keys. Every path runs the chosen callback if
 * set and destroys the panel, and OnDestroy unhooks the buttons and the back-button event.
 */
using UnityEngine;
using System;

public class PopUpPanelInGameYesNoManager : Manager
{
	public UIHighLightButton3D yesButton;
	public UIHighLightButton3D noButton;
	public UIButton3D m_cancelButton;
	public SpriteText m_headerText;
	public SpriteText m_descriptionText;
	public Action m_yesButtonCallback;
	public Action m_noButtonCallback;
    public Action m_cancelButtonCallback;
    public AudioSingletonEnum m_cancelSfx;
	/// <summary>
	/// Counts down once per Update; until it reaches 0, neither taps nor keys are read.
	/// </summary>
	private int frameWait = 6;

    public override void Init(HierarchyFrameUpdate parentMaster)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		yesButton.SetValueChangedDelegate(OnYesClicked);
		noButton.SetValueChangedDelegate(OnNoClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        // we shouldn't need this but let's be consistent
        this.gameObject.SetActive(true);

        this.transform.parent = GuiAnchors.instance.center;
		this.transform.localPosition = new Vector3(0f, 0f, -50f);
    }

	/// <summary>
	/// Both string arguments are text IDs resolved through LabelManager, not display strings.
	/// </summary>
	public void SetData(string HeaderTextID, string descriptionTextID, Action yesCallback, Action noCallback, Action cancelCallback)
    {
        // We set the fonts that fit the localized texts.
		m_headerText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)),
		               QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)));
		m_headerText.Text = QuameVio.Localization.LabelManager.GetTextID(HeaderTextID);
		m_descriptionText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(descriptionTextID)),
		                     QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(descriptionTextID)));
		m_descriptionText.Text = QuameVio.Localization.LabelManager.GetTextID(descriptionTextID);
        m_yesButtonCallback = yesCallback;
        m_noButtonCallback = noCallback;
        m_cancelButtonCallback = cancelCallback;

		// The back-button subscription starts here, so back is active only after SetData;
		// OnDestroy removes it.
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
    }

	void Update()
	{
		if (frameWait > 0) 
		{
			frameWait --;
		}
		else
		{
			bool useTouch = false;
			
			Ray touchRay = new Ray(Vector3.zero, Vector3.one);
			if( Input.GetMouseButtonDown(0) )
			{
				useTouch = true;
				// The ray starts from the GUI anchor's camera, the same camera that renders the
				// popup's buttons.
				touchRay = GuiAnchors.instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			}
			else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) 
			{
				useTouch = true;
				// Only the first touch counts, and only in the frame its phase is Began.
				touchRay = GuiAnchors.instance.GetComponent<Camera>().ScreenPointToRay(Input.touches[0].position);
			}
			if (useTouch) 
			{
				// Every collider along the ray is checked, not only the nearest one.
				RaycastHit[] hits = Physics.RaycastAll(touchRay);
				foreach (RaycastHit hit in hits) 
				{
					if (hit.collider == yesButton.gameObject.GetComponent<Collider>()) 
					{
						yesButton.ForceClick();
						OnYesClicked(null);
					}
					if (hit.collider == noButton.gameObject.GetComponent<Collider>()) 
					{
						noButton.ForceClick();
						OnNoClicked(null);
					}
				}
			}

            // Back button mapped to PC
            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                OnYesClicked(null);
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                OnYesClicked(null);
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnNoClicked(null);
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                OnNoClicked(null);
            }
		}
	}

	/// <summary>
	/// The listener count is ignored; back is treated as No.
	/// </summary>
	void OnBackClicked(int numListeners)
	{
		OnNoClicked(null);
	}

	void OnYesClicked(IUIObject btn)
    {
		// We don't make any sound because the popups are no buttons.
		if( m_yesButtonCallback != null )
		{
			m_yesButtonCallback();
		}
        Destroy(this.gameObject);
    }

	void OnNoClicked(IUIObject btn)
	{
		// We don't make any sound because the popups are no buttons.
		if( m_noButtonCallback != null )
		{
			m_noButtonCallback();
		}
		Destroy(this.gameObject);
	}

    void OnCancelButtonClicked(IUIObject btn)
    {
    }

    void OnDestroy()
    {
		yesButton.SetValueChangedDelegate(null);
		noButton.SetValueChangedDelegate(null);
        m_cancelButton.SetValueChangedDelegate(null);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
    }

}
