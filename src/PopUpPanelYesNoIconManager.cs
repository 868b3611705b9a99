/*
 * Shows a yes/no popup with an icon, answered through the button delegates or the back button.
 * Init hooks the buttons, activates the panel and pins it to the centre GUI anchor. SetData fills
 * the texts, icon and callbacks and subscribes to back. Yes runs the yes callback, while No and
 * back run the no callback, each only if set, and every path destroys the panel. OnDestroy unhooks
 * the buttons and the back-button event.
 */
using UnityEngine;
using System;

public class PopUpPanelYesNoIconManager : Manager
{
	public UIButton3D yesButton;
	public UIButton3D noButton;
	public UIButton3D m_cancelButton;
	public SpriteText m_headerText;
	public SpriteText m_descriptionText;
	public Renderer m_icon;
    public AudioSingletonEnum m_cancelSfx;
	public Action m_yesButtonCallback;
	public Action m_noButtonCallback;
    public Action m_cancelButtonCallback;

    public void Init()
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		yesButton.SetValueChangedDelegate(OnYesClicked);
		noButton.SetValueChangedDelegate(OnNoClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        //// we shouldn't need this but let's be consistent \\\\
        this.gameObject.SetActive(true);

        // The panel is reparented first, so the localPosition that follows places it 50 units
        // along negative z from the centre anchor.
        this.transform.parent = GuiAnchors.instance.center;
		this.transform.localPosition = new Vector3(0f, 0f, -50f);
	}

	/// <summary>
	/// Forwards to the parameterless Init and ignores parentMaster.
	/// </summary>
	public override void Init(HierarchyFrameUpdate parentMaster)
	{
		Init();
	}

	/// <summary>
	/// HeaderText and descriptionText are shown as given; localizedTextID only chooses the font
	/// that both texts use.
	/// </summary>
	public void SetData(string HeaderText, string descriptionText, Action yesCallback, Action noCallback, Texture2D iconToUse, Action cancelCallback, string localizedTextID)
    {
        // We set the fonts that fit the localized texts.
		m_headerText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(localizedTextID)),
		               QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(localizedTextID)));
		m_headerText.Text = HeaderText;
		m_descriptionText.SetFont(QuameVio.Localization.FontManager.GetFontTextAsset(QuameVio.Localization.LabelManager.GetFontID(localizedTextID)),
		                     QuameVio.Localization.FontManager.GetFontMaterial(QuameVio.Localization.LabelManager.GetFontID(localizedTextID)));
		m_descriptionText.Text = descriptionText;
		m_yesButtonCallback = yesCallback;
		m_noButtonCallback = noCallback;
		m_icon.material.mainTexture = iconToUse;
        m_cancelButtonCallback = cancelCallback;

		// Back is live from here until OnDestroy removes it.
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
    }

	void OnBackClicked(int numListeners)
	{
		// The listener count is ignored; back means No.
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
