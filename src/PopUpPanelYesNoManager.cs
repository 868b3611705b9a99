/*
 * Runs a yes/no popup dialog. Init plays the popup sound, wires the three buttons, activates the
 * object and parents it to the centre GUI anchor. SetData then fills the localized header and
 * description, stores the caller's callbacks and subscribes to the back button. Yes and No each
 * run their callback, if one is set, and then destroy the popup. The back button acts as No, and
 * the cancel button does nothing. OnDestroy clears the button delegates and unsubscribes from the
 * back button. Removing a handler that was never added is harmless, so this is fine even if
 * SetData never ran.
 */
using UnityEngine;
using System;
using QuameVio.Localization;

public class PopUpPanelYesNoManager : Manager 
{
	public UIButton3D yesButton;
    public UIButton3D noButton;
    public UIButton3D m_cancelButton;
    public SpriteText m_headerText;
    public SpriteText m_descriptionText;
    public AudioSingletonEnum m_cancelSfx;

	//Callbacks----------------------------------
	public Action m_yesButtonCallback;      //Callbacks in the event that the user hits the yes or no buttons
	public Action m_noButtonCallback;
	public Action m_cancelButtonCallback;

    #region Overrides
    public void Init()
	{
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

		yesButton.SetValueChangedDelegate(OnYesClicked);
		noButton.SetValueChangedDelegate(OnNoClicked);
		m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        gameObject.SetActive( true );
        transform.parent = GuiAnchors.instance.center;
        // Zero x and y centre the popup on the anchor, and z is set to -50.
        transform.localPosition = new Vector3( 0.0f , 0.0f , -50.0f );
	}

	/// <summary>
	/// The parent argument is ignored; this just runs the parameterless Init.
	/// </summary>
	public override void Init ( HierarchyFrameUpdate parentMaster )
	{
		Init();
	}
	
	public void SetData(string HeaderTextID, string descriptionTextID, Action yesCallback, Action noCallback, Action cancelCallback)
	{
		// The font is looked up from each text ID, so the header and description each use the font
		// that their own label maps to.
		m_headerText.SetFont( FontManager.GetFontTextAsset(LabelManager.GetFontID(HeaderTextID)), FontManager.GetFontMaterial(LabelManager.GetFontID(HeaderTextID)) );
        m_headerText.Text = LabelManager.GetTextID(HeaderTextID);

        m_descriptionText.SetFont( FontManager.GetFontTextAsset(LabelManager.GetFontID(descriptionTextID)), FontManager.GetFontMaterial(LabelManager.GetFontID(descriptionTextID)) );
        m_descriptionText.Text = LabelManager.GetTextID(descriptionTextID);

		m_yesButtonCallback = yesCallback;
		m_noButtonCallback = noCallback;
		m_cancelButtonCallback = cancelCallback;

        // The subscription lasts until OnDestroy, so the back button closes this popup as No for
        // as long as it exists.
        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
	}
	#endregion

	
	#region EZGUI callback functions 
	private void OnYesClicked(IUIObject btn)
	{
		if (m_yesButtonCallback != null)
		{
			m_yesButtonCallback();
		}
		
		// The popup is destroyed after the callback returns, so the callback still sees the popup
		// alive.
		GameObject.Destroy(gameObject);
	}

	private void OnNoClicked(IUIObject btn)
	{
		if (m_noButtonCallback != null)
		{
			m_noButtonCallback();
		}
		
		GameObject.Destroy(gameObject);
	}

	private void OnCancelButtonClicked(IUIObject btn)
	{
	}

    private void OnBackClicked(int numListeners)
    {
        // No button is passed; OnNoClicked ignores its argument.
        OnNoClicked(null);
    }

	private void OnDestroy()
	{
		yesButton.SetValueChangedDelegate(null);
		noButton.SetValueChangedDelegate(null);
		m_cancelButton.SetValueChangedDelegate(null);

        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
    }
	#endregion
}
