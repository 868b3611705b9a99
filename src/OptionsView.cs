/// <summary>
/// The parts of the options screen.
/// </summary>
public class OptionsView : MBView
{
	public UIButton3D m_creditsButton;
	public UIButton3D m_mainMenuButton;

	public UIButton3D creditsButton
	{
		get { return m_creditsButton; }
	}

	public UIButton3D mainMenuButton
	{
		get { return m_mainMenuButton; }
	}
}
