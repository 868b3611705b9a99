/*
 * Caches font definitions and materials from the Resources folder Fonts by font id, so each loads
 * once; UnLoadAllFonts empties both caches and the next request loads again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuameVio.Localization
{
	/// <summary>
	/// Loads each font's definition and material once, until UnLoadAllFonts lets them go.
	/// </summary>
	public static class FontManager
	{
		static Dictionary<string, TextAsset> m_fontTextAssets = new Dictionary<string, TextAsset>();
		static Dictionary<string, Material> m_fontMaterials = new Dictionary<string, Material>();

		public static TextAsset GetFontTextAsset(string fontId)
		{
			if (!m_fontTextAssets.ContainsKey(fontId))
			{
				// A missing definition is replaced by an empty text asset named for the id, cached
				// like a found one.
				m_fontTextAssets[fontId] = Resources.Load<TextAsset>("Fonts/" + fontId) ?? new TextAsset(string.Empty) { name = fontId };
			}
			return m_fontTextAssets[fontId];
		}

		public static Material GetFontMaterial(string fontId)
		{
			if (!m_fontMaterials.ContainsKey(fontId))
			{
				m_fontMaterials[fontId] = Resources.Load<Material>("Fonts/" + fontId);
			}
			return m_fontMaterials[fontId];
		}

		public static void UnLoadAllFonts()
		{
			m_fontTextAssets.Clear();
			m_fontMaterials.Clear();
		}
	}
}
