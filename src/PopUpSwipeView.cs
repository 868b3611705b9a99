/*
 * Exposes the inspector-assigned title text, description text and slider to the presenter through
 * read-only properties.
 */
using UnityEngine;

using QuameVio.Framework;
using QuameVio.UI;

public class PopUpSwipeView : MBView
{
	public TTUITxt m_titleText;
	public TTUITxt m_descriptionText;
	public UISlider m_slider;

	public QuameVio.UI.UIText titleText { get { return m_titleText; } }
	public QuameVio.UI.UIText descriptionText { get { return m_descriptionText; } }
	public UISlider slider { get { return m_slider; } }
}
