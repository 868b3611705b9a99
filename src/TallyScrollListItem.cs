/*
 * A list button whose SetData sets its width and height from its collider bounds and shows the
 * given name; AddClipping assigns the same text again.
 */
using UnityEngine;
using QuameVio.Localization;

public class TallyScrollListItem: ContainerClippingUIListButton {
	
	public SpriteText m_sysText;
	
	public Renderer m_clipIcon;
	
	
	public void SetData(string playerNameString)
	{

		width = GetComponent<Collider>().bounds.size.x;
		height = GetComponent<Collider>().bounds.size.y;
		m_sysText.Text = playerNameString;
		
	}
	
	public void AddClipping()
	{
		m_sysText.Text = m_sysText.Text;
	}
}
