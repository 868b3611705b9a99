using UnityEngine;
using System;

/// <summary>
/// Thank-you popup for installs and updates. It is a plain MonoBehaviour, so its owner calls Init
/// directly.
/// </summary>
public class PopUpPanelThanks : MonoBehaviour
{
	public UIButton3D okButton;
	public Action m_okButtonCallback;
	public LSpriteText m_headerText;
	public LSpriteText m_descriptionText;
	public string m_updateTextID;	// These ids are used related to the register process.
	public string m_installTextID;	// We have two different descriptions for install and update, we choose one by looking at the achievement service's OverallTotalDistance. If it is <= 0 it is an install.
	
	private int frameWait = 6;
	
    public void Init()
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.STORE_POPUP);

        okButton.SetValueChangedDelegate(OnOKClicked);
        this.gameObject.SetActive(true);

		// We make the appropriate text depending of if it's an install or update.
		if (achievementService.OverallTotalDistance <= 0)
		{
			m_descriptionText.ChangeLocalizedText(m_installTextID);
		}
		else
		{
			m_descriptionText.ChangeLocalizedText(m_updateTextID);
		}
		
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
				// Uses the main camera, unlike the other popups, which use the GUI anchor camera.
				// The button must be hit by rays from Camera.main.
				touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) 
			{
				useTouch = true;
				touchRay = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.touches[0].position);
			}
			if (useTouch) 
			{
				RaycastHit[] hits = Physics.RaycastAll(touchRay);
				foreach (RaycastHit hit in hits) 
				{
					if (hit.collider == okButton.gameObject.GetComponent<Collider>()) 
					{
						 // There is no ForceClick here, so the tap gives no press feedback before
						 // closing.
						 OnOKClicked(null);
					}
				}
			}

			// Back button mapped to PC
			if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Return))
			{
				OnOKClicked(null);
			}
		}
	}

    void OnBackClicked(int numListeners)
    {
        OnOKClicked(null);
    }

    void OnOKClicked(IUIObject btn)
	{
		// We don't make any sound because the popups are no buttons.
		if( m_okButtonCallback != null )
		{
			m_okButtonCallback();
		}
		Destroy(this.gameObject);
	}
	
    void OnDestroy()
    {
		okButton.SetValueChangedDelegate(null);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
    }

    /// <summary>
    /// Looked up on every access. It is only read once, in Init.
    /// </summary>
    private PugRunAchievementService achievementService { get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); } }
}
