using System.Collections.Generic;
using UnityEngine;

namespace QuameVio.Localization
{
	/// <summary>
	/// The game's texts by id, read from the "Text" resource of the current language: one
	/// "id = text" a line.
	/// </summary>
	public static class LabelManager
	{
		const string DEFAULT_FONT_ID = "default";

		static Dictionary<string, string> m_texts;

		static Dictionary<string, string> texts
		{
			get
			{
				if (m_texts == null)
				{
					m_texts = new Dictionary<string, string>();
					foreach (string line in Resources.Load<TextAsset>("Text").text.Split('\n'))
					{
						int split = line.IndexOf(" = ");
						if (split > 0)
						{
							m_texts[line.Substring(0, split)] = line.Substring(split + 3).TrimEnd('\r').Replace("\\n", "\n");
						}
					}
				}
				return m_texts;
			}
		}

		public static string GetLanguageID()
		{
			return "en";
		}

		/// <summary>
		/// The text of an id; an id with no text is shown as itself, with a warning.
		/// </summary>
		public static string GetTextID(string id)
		{
			string text;
			if (texts.TryGetValue(id, out text))
			{
				return text;
			}
			Debug.LogWarning("LabelManager has no text for id " + id);
			return id;
		}

		/// <summary>
		/// The font a text is drawn with; every text of this language uses one font.
		/// </summary>
		public static string GetFontID(string id)
		{
			return DEFAULT_FONT_ID;
		}
	}
}
