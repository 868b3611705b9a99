/*
 * Spawns one popup prefab at a time under popupParent, scales it for tablet or phone, shows a dark
 * cover and listens for the popup's close event. On close it hides the cover unless a Quit popup
 * was confirmed, forwards the result through PopupClosedEvent and clears the current popup.
 * isVisible stays true from showing until close, and closing the first tutorial leads straight
 * into the second.
 */
using System;
using UnityEngine;

public class DailyGiveDialog : MonoBehaviour
{
    public GameObject blackCover;
    public Transform popupParent;
    public DailyGivePopup tutorialPrefab;
    public DailyGivePopup tutorialPrefab2;
    public DailyGivePopup gentleReminderPrefab;
    public DailyGivePopup comeBackEveryDayPrefab;
    public DailyGivePopup welcomeBackPrefab;
    public DailyGivePopup quitPrefab;

    public string enterAnimationName;
    public string exitAnimationName;

    public event Action<DailyGivePopupEnum, bool> PopupClosedEvent;

    DailyGivePopup m_currentPopup;
    bool m_isVisible;

    public bool isVisible { get { return m_isVisible; } }

    public void ShowTutorial()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(tutorialPrefab, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    private void ShowTutorial2()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(tutorialPrefab2, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    public void ShowFlipAnotherCardReminder()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(gentleReminderPrefab, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    public void ShowComeBackEveryDay()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(comeBackEveryDayPrefab, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    public void ShowWelcomeBack()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(welcomeBackPrefab, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    public void ShowQuit()
    {
        m_currentPopup = (DailyGivePopup)Instantiate(quitPrefab, transform.position, Quaternion.identity);
        ShowingPopup();
    }

    private void ShowingPopup()
    {
        m_isVisible = true;

        Debug.Log("[" + Time.time + base.GetType() + "] Screen.dpi: " + Screen.dpi);

        m_currentPopup.transform.parent = popupParent;

        // An aspect ratio at or below 1.4, such as 4:3 at 1.33, counts as tablet. Wider screens,
        // such as 16:9 at 1.78, use the phone scale.
        if(Camera.main.aspect <= 1.4)
        {
            popupParent.localScale = m_currentPopup.tabletScale * Vector3.one;
        }
        else
        {
            popupParent.localScale = m_currentPopup.phoneScale * Vector3.one;
        }

        blackCover.SetActive(true);
        // This subscription is removed again in OnPopUpClosed.
        m_currentPopup.popupClosedEvent += OnPopUpClosed;

        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);
    }

    void OnPopUpClosed(DailyGivePopupEnum popupType, bool yes)
    {
        // After a confirmed Quit the cover stays active.
        if (!yes || popupType != DailyGivePopupEnum.Quit)
        {
            blackCover.SetActive(false);
        }

        if (PopupClosedEvent != null)
        {
            // Listeners run before m_isVisible is cleared, so isVisible still reads true during
            // the callback.
            PopupClosedEvent(popupType, yes);
        }
        if (m_currentPopup != null)
        {
            m_currentPopup.popupClosedEvent -= OnPopUpClosed;
        }
        m_currentPopup = null;

        // This resets this object's own scale, not popupParent's, which keeps the last popup's
        // scale until the next show.
        transform.localScale = Vector3.one;

        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);

        m_isVisible = false;

        //if they clicked ok on the tutorial, then go show the second tutorial
        if (popupType == DailyGivePopupEnum.Tutorial)
        {
            // ShowTutorial2 sets m_isVisible back to true, so the dialog stays visible from the
            // first tutorial into the second.
            ShowTutorial2();
        }
    }
}
