/*
 * Shows a single-button OK popup during play. Init plays the popup sound, hooks the OK and cancel
 * buttons and pins the panel to the centre GUI anchor. SetData localizes both texts with their own
 * fonts, stores the OK callback and subscribes to the back button. After six frames, Update also
 * raycasts a fresh click or touch from the GUI camera, and a hit on the OK collider counts as a
 * press. OK and back both run the OK callback if set and destroy the panel.
 */
using UnityEngine;
using System;

public class PopUpPanelOkInGameManager : Manager
{
	public UIHighLightButton3D m_okButton;
	public UIButton3D m_cancelButton;
	public SpriteText m_headerText;
	public SpriteText m_descriptionText;
	public Action m_okButtonCallback;
	public Action m_cancelButtonCallback;
    public AudioSingletonEnum m_cancelSfx;
	/// <summary>
	/// Counts the Update calls to skip before taps are read, so input in the popup's first six
	/// frames is ignored.
	/// </summary>
	private int frameWait = 6;
    
    public override void Init(HierarchyFrameUpdate parentMaster)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		m_okButton.SetValueChangedDelegate(OnOkClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        // we shouldn't need this but let's be consistent
        this.gameObject.SetActive(true);

        this.transform.parent = GuiAnchors.instance.center;
		this.transform.localPosition = new Vector3(0f, 0f, -50f);
    }
	
	public void SetData(string HeaderTextID, string descriptionTextID, Action okCallback, Action cancelCallback)
	{
		// We set the fonts that fit the localized texts.
		m_headerText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)),
		               QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)));
		m_headerText.Text = QuameVio.Localization.LabelManager.GetTextID(HeaderTextID);
		m_descriptionText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(descriptionTextID)),
		                     QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(descriptionTextID)));
		m_descriptionText.Text = QuameVio.Localization.LabelManager.GetTextID(descriptionTextID);

		m_okButtonCallback = okCallback;
		m_cancelButtonCallback = cancelCallback;

		// OnDestroy removes this subscription; until SetData runs, back does nothing.
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
	}

	/// <summary>
	/// Back acts as OK, so the OK callback runs on either path.
	/// </summary>
	void OnBackClicked(int numListeners)
	{
		OnOkClicked(null);
	}
	
	void OnOkClicked(IUIObject btn)
	{
		// We don't make any sound because the popups are no buttons.
		if( m_okButtonCallback != null )
		{
			m_okButtonCallback();
		}
		Destroy(this.gameObject);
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
				// The ray is cast from the GUI anchor's camera, which renders the popup's buttons.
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
				RaycastHit[] hits = Physics.RaycastAll(touchRay);
				foreach (RaycastHit hit in hits) 
				{
					if (hit.collider == m_okButton.gameObject.GetComponent<Collider>()) 
					{
						// ForceClick shows the button pressed, and OnOkClicked is then called
						// directly.
						m_okButton.ForceClick();
						OnOkClicked(null);
					}
				}
			}
		}
	}

    void OnCancelButtonClicked(IUIObject btn)
    {
    }

    void OnDestroy()
    {
		// Clearing the delegates stops the buttons from calling handlers on this destroyed object.
		m_okButton.SetValueChangedDelegate(null);
		m_cancelButton.SetValueChangedDelegate(null);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
    }

}
