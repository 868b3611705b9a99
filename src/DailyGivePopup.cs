/*
 * A popup with optional yes/okay and no buttons. Either press plays the exit animation and starts
 * a countdown of that clip's length. When the countdown runs out, the popup raises
 * popupClosedEvent with its type and whether yes was pressed, then destroys itself. Start caches
 * the clip length, so exitAnimationName must name a clip on the Animation component.
 */
using System;
using UnityEngine;

public class DailyGivePopup : MonoBehaviour
{
    public DailyGivePopupEnum popupType;
    public UIButton3D okayYesButton;
    public UIButton3D noButton;
    public string exitAnimationName;

    public float phoneScale = 1.0f;
    public float tabletScale = 1.0f;

    public event Action<DailyGivePopupEnum, bool> popupClosedEvent;

    float m_exitAnimationLength;
    bool m_okayYesPressed;
    bool m_waitingForAnimation;

    // Use this for initialization
    void Start()
    {
        if (okayYesButton != null)
        {
            okayYesButton.SetValueChangedDelegate(OnOkayYesPress);
        }
        if (noButton != null)
        {
            noButton.SetValueChangedDelegate(OnNoPress);
        }

        m_exitAnimationLength = GetComponent<Animation>().GetClip(exitAnimationName).length;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_waitingForAnimation)
        {
            // The cached length serves as the countdown; for example, a 0.4 s clip closes the
            // popup on the first frame past 0.4 s.
            m_exitAnimationLength -= Time.deltaTime;
            if (m_exitAnimationLength < 0.0f)
            {
                if (popupClosedEvent != null)
                {
                    popupClosedEvent(popupType, m_okayYesPressed);
                }
                Destroy(gameObject);
            }
        }
    }

    void OnOkayYesPress(IUIObject someObject)
    {
        GetComponent<Animation>().Play(exitAnimationName);
        m_okayYesPressed = true;
        m_waitingForAnimation = true;

		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.OPEN_STORE);
    }

    void OnNoPress(IUIObject someObject)
    {
        GetComponent<Animation>().Play(exitAnimationName);
        // m_okayYesPressed stays false here, and that false is the value sent with the close
        // event.
        m_waitingForAnimation = true;

		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.CLOSE_STORE);
    }
}
