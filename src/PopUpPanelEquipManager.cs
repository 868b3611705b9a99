/*
 * Shows a three-choice picker popup. Init plays the popup sound, hooks each 3D button to its
 * handler and pins the panel to the centre GUI anchor. SetData fills the texts, stores one
 * callback per choice and paints the three icons. Picking any icon plays m_pickSfx, runs that
 * icon's callback if one is set, and destroys the panel. OnDestroy then unhooks all four button
 * delegates.
 */
using UnityEngine;
using System;

public class PopUpPanelEquipManager : Manager
{
    public UIButton3D m_leftIconButton;
    public UIButton3D m_centerIconButton;
    public UIButton3D m_rightIconButton;
    public UIButton3D m_cancelButton;
    public SpriteText m_headerText;
    public SpriteText m_descriptionText;
    public Renderer m_iconLeftRenderer;
    public Renderer m_iconCenterRenderer;
    public Renderer m_iconRightRenderer;
    /// <summary>
    /// Played on every left, center or right pick; m_cancelSfx is not played anywhere in this
    /// class.
    /// </summary>
    public AudioSingletonEnum m_pickSfx;
    public AudioSingletonEnum m_cancelSfx;
    public Action m_leftIconButtonCallback;
    public Action m_centerIconButtonCallback;
    public Action m_rightIconButtonCallback;
    public Action m_cancelButtonCallback;

    /// <summary>
    /// The parentMaster argument is not used.
    /// </summary>
    public override void Init(HierarchyFrameUpdate parentMaster)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

        m_leftIconButton.SetValueChangedDelegate(OnLeftButtonClicked);
        m_centerIconButton.SetValueChangedDelegate(OnCenterButtonClicked);
        m_rightIconButton.SetValueChangedDelegate(OnRightButtonClicked);
        m_cancelButton.SetValueChangedDelegate(OnCancelButtonClicked);

        //// we shouldn't need this but let's be consistent \\\\
        this.gameObject.SetActive(true);

        // The panel is reparented under the centre anchor first, so the localPosition that follows
        // puts it at that anchor's origin, 50 units along negative z in the anchor's space.
        this.transform.parent = GuiAnchors.instance.center;
        this.transform.localPosition = new Vector3(0f, 0f, -50f);
    }

    /// <summary>
    /// The header and description are shown exactly as passed, with no localization lookup.
    /// </summary>
    public void SetData(string HeaderText, string descriptionText, Action leftButtonCallback, Action centerButtonCallback, Action rightButtonCallback, Texture2D[] iconsToUse, Action cancelCallback)
    {
        m_headerText.Text = HeaderText;
        m_descriptionText.Text = descriptionText;
        m_leftIconButtonCallback = leftButtonCallback;
        m_centerIconButtonCallback = centerButtonCallback;
        m_rightIconButtonCallback = rightButtonCallback;
        m_cancelButtonCallback = cancelCallback;

        // We set up the texture of the 3 buttons of the scene to the pick up costumes, if the costume doesn't exist we start again from the first texture.
        int iconCount = -1;
        // The counter wraps to 0 once it passes the last index, so icons repeat. With 3 or more
        // textures the slots get indices 0, 1 and 2; with 2 they get 0, 1 and 0; with 1 every slot
        // shows texture 0.
        iconCount++;
        if (iconCount > iconsToUse.Length - 1)
        {
            iconCount = 0;
        }
        m_iconLeftRenderer.material.mainTexture = iconsToUse[iconCount];
        iconCount++;
        if (iconCount > iconsToUse.Length - 1)
        {
            iconCount = 0;
        }
        m_iconCenterRenderer.material.mainTexture = iconsToUse[iconCount];
        iconCount++;
        if (iconCount > iconsToUse.Length - 1)
        {
            iconCount = 0;
        }
        m_iconRightRenderer.material.mainTexture = iconsToUse[iconCount];
    }

    void OnLeftButtonClicked(IUIObject btn)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(m_pickSfx);
        // A null callback is skipped, but the panel is still destroyed, so every pick closes it.
        if (m_leftIconButtonCallback != null)
        {
            m_leftIconButtonCallback();
        }
        Destroy(this.gameObject);
    }

    void OnCenterButtonClicked(IUIObject btn)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(m_pickSfx);
        if (m_centerIconButtonCallback != null)
        {
            m_centerIconButtonCallback();
        }
        Destroy(this.gameObject);
    }

    void OnRightButtonClicked(IUIObject btn)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(m_pickSfx);

        if (m_rightIconButtonCallback != null)
        {
            m_rightIconButtonCallback();
        }
        Destroy(this.gameObject);
    }

    void OnCancelButtonClicked(IUIObject btn)
    {
    }

    void OnDestroy()
    {
        // Clearing the delegates stops the buttons from calling handlers on this destroyed object.
        m_leftIconButton.SetValueChangedDelegate(null);
        m_centerIconButton.SetValueChangedDelegate(null);
        m_rightIconButton.SetValueChangedDelegate(null);
        m_cancelButton.SetValueChangedDelegate(null);
    }

}
