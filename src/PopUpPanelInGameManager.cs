/*
 * Shows a yes/no popup with an icon during play. Init plays the popup sound, hooks the buttons and
 * pins the panel to the centre GUI anchor. SetData sets the localized header, the description,
 * both callbacks and the icon, and subscribes to the back button. After a six-frame delay, Update
 * also casts rays from the GUI camera on a fresh click or touch, and a hit on either button's
 * collider counts as a press. Yes, No and back each run their callback if set and destroy the
 * panel, and OnDestroy undoes the hooks.
 */
using UnityEngine;
using System;

public class PopUpPanelInGameManager : Manager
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
    public Renderer m_icon;
	/// <summary>
	/// Counts the Update calls to skip before taps are checked, so input during the popup's first
	/// six frames is ignored.
	/// </summary>
	private int frameWait = 6;

    public override void Init(HierarchyFrameUpdate parentMaster)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		yesButton.SetValueChangedDelegate(OnYesClicked);
		noButton.SetValueChangedDelegate(OnNoClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        //// we shouldn't need this but let's be consistent \\\\
        this.gameObject.SetActive(true);

        this.transform.parent = GuiAnchors.instance.center;
		this.transform.localPosition = new Vector3(0f, 0f, -50f);
    }

	/// <summary>
	/// The header is looked up as a text ID, but descriptionText is shown as passed. Both texts use
	/// the font tied to HeaderTextID.
	/// </summary>
	public void SetData(string HeaderTextID, string descriptionText, Action yesCallback, Action noCallback, Texture2D iconToUse, Action cancelCallback)
    {
		// We set the fonts that fit the localized texts.
		m_headerText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)),
		               QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)));
		m_headerText.Text = QuameVio.Localization.LabelManager.GetTextID(HeaderTextID);
		m_descriptionText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)),
		                     QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(HeaderTextID)));
        m_descriptionText.Text = descriptionText;
        m_yesButtonCallback = yesCallback;
        m_noButtonCallback = noCallback;
        m_cancelButtonCallback = cancelCallback;
		m_icon.material.mainTexture = iconToUse;

		// The back button is subscribed only here, so it does nothing until SetData runs;
		// OnDestroy removes the subscription.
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
			
			// This placeholder ray is used only when useTouch becomes true, and that same branch
			// always replaces it first.
			Ray touchRay = new Ray(Vector3.zero, Vector3.one);
			if( Input.GetMouseButtonDown(0) )
			{
				useTouch = true;
				touchRay = GuiAnchors.instance.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			}
			else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) 
			{
				useTouch = true;
				// Only the first touch counts, and only in the frame it begins, so a held finger
				// does not repeat the press.
				touchRay = GuiAnchors.instance.GetComponent<Camera>().ScreenPointToRay(Input.touches[0].position);
			}
			if (useTouch) 
			{
				// RaycastAll returns every collider along the ray, so a button is found even when
				// other colliders lie in front of it.
				RaycastHit[] hits = Physics.RaycastAll(touchRay);
				foreach (RaycastHit hit in hits) 
				{
					if (hit.collider == yesButton.gameObject.GetComponent<Collider>()) 
					{
						// ForceClick gives the button its pressed state, and the handler is then
						// called directly.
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
		}
	}

	/// <summary>
	/// The listener count is not used; back acts as No.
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
