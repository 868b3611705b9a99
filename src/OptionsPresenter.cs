using System;

/// <summary>
/// The options screen: its buttons ask for the credits or the way back to the title, and so does
/// the back key. Its owner listens to the two events and destroys it.
/// </summary>
public class OptionsPresenter : MBGenericViewComponentPresenter<Model, OptionsView>
{
	public event Action MainMenuRequested;
	public event Action CreditsRequested;

	private bool m_bound;

	public override void Go()
	{
		View.creditsButton.SetValueChangedDelegate(OnCreditsClicked);
		View.mainMenuButton.SetValueChangedDelegate(OnMainMenuClicked);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;
		m_bound = true;
	}

	/// <summary>
	/// Safe to repeat: the owner unbinds before destroying, and destroying unbinds again.
	/// </summary>
	public override void Unbind()
	{
		if (m_bound)
		{
			View.creditsButton.SetValueChangedDelegate(null);
			View.mainMenuButton.SetValueChangedDelegate(null);
			ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
			m_bound = false;
		}
	}

	void OnCreditsClicked(IUIObject btn)
	{
		if (CreditsRequested != null)
		{
			CreditsRequested();
		}
	}

	void OnMainMenuClicked(IUIObject btn)
	{
		if (MainMenuRequested != null)
		{
			MainMenuRequested();
		}
	}

	void OnBackButtonPressed(int numListeners)
	{
		OnMainMenuClicked(null);
	}
}
