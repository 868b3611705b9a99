using UnityEngine;
using QuameVio.Localization;

namespace QuameVio.UI
{
	/// <summary>
	/// A text on screen set by localization id: the sprite text beside it shows that id's text in
	/// its font.
	/// </summary>
	[RequireComponent(typeof(SpriteText))]
	public class TTUITxt : MonoBehaviour, UIText
	{
		string m_textId = string.Empty;

		public string text
		{
			get { return m_textId; }
			set
			{
				m_textId = value;
				SpriteText spriteText = GetComponent<SpriteText>();
				spriteText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(value)), FontManager.GetFontMaterial(LabelManager.GetFontID(value)));
				spriteText.Text = LabelManager.GetTextID(value);
			}
		}
	}
}
