/*
 * Shows an OK popup that responds only to its button delegates and the back button. Init plays the
 * popup sound and hooks the buttons. SetData localizes both texts, stores the OK callback and
 * subscribes to back. OK and back both log the time, run that callback if set and destroy the
 * panel. Unlike the other panels, this one neither reparents nor activates itself.
 */
using UnityEngine;
using System;

public class PopUpPanelOkManager : Manager
{
	public UIButton3D m_okButton;
	public UIButton3D m_cancelButton;
	public SpriteText m_headerText;
	public SpriteText m_descriptionText;
	public Action m_okButtonCallback;
	public Action m_cancelButtonCallback;
    public AudioSingletonEnum m_cancelSfx;
    
    // Protocolo Manager Base
	public void Init()
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		m_okButton.SetValueChangedDelegate(OnOkClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);
    }
	
	/// <summary>
	/// Forwards to the parameterless Init, so both entry points do the same setup; the argument is
	/// not used.
	/// </summary>
	public override void Init(HierarchyFrameUpdate ignored)
	{
		Init();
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

		// OnDestroy removes this subscription; before SetData runs, back has no effect.
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
	}

	void OnBackClicked(int numListeners)
	{
		// Back acts as OK, so the OK callback runs on either path.
		OnOkClicked(null);
	}
	
	void OnOkClicked(IUIObject btn)
	{
		// Time.time is the number of seconds since the game started.
		Debug.Log("[" + Time.time + "] OK clicked");

		// We don't make any sound because the popups are no buttons.
		if( m_okButtonCallback != null )
		{
			m_okButtonCallback();
		}
		Destroy(this.gameObject);
	}

    void OnCancelButtonClicked(IUIObject btn)
    {
    }

    void OnDestroy()
    {
		m_okButton.SetValueChangedDelegate(null);
		m_cancelButton.SetValueChangedDelegate(null);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
    }

}
