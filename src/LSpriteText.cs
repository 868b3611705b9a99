using QuameVio.Localization;

/// <summary>
/// A sprite text that shows the text of a localization id in that text's font.
/// </summary>
public class LSpriteText : SpriteText
{
	public string m_localizationKey = string.Empty;

	void Start()
	{
		if (m_localizationKey != string.Empty)
		{
			ResetText();
		}
	}

	public void ChangeLocalizedText(string key)
	{
		m_localizationKey = key;
		ResetText();
	}

	/// <summary>
	/// Shows the id's text again, replacing whatever was set since.
	/// </summary>
	public void ResetText()
	{
		SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(m_localizationKey)), FontManager.GetFontMaterial(LabelManager.GetFontID(m_localizationKey)));
		Text = LabelManager.GetTextID(m_localizationKey);
	}
}
