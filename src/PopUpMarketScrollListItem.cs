/*
 * Defines one row of the coin store scroll list. Init stores the IAP index the market reads on
 * click, sets the font and texts, and sizes the clipping button from its collider. It then
 * registers both texts and both meshes with the base class so they clip to the list.
 */
using UnityEngine;
using QuameVio.Localization;

public class PopUpMarketScrollListItem : ContainerClippingUIListButton
{
	public int m_arrayIndex;
	public SpriteText m_descriptionText;
	public SpriteText m_costText;
	public GameObject m_bkgObj;
	public GameObject m_coinObj;

	public void Init( int arrayIndex, string descirptionText, string costText )
	{
		m_arrayIndex = arrayIndex;
		m_descriptionText.SetFont( FontManager.GetFontTextAsset(LabelManager.GetFontID("game_outofrevives_coins_1_title")), FontManager.GetFontMaterial(LabelManager.GetFontID("game_outofrevives_coins_1_title")) );
		m_descriptionText.Text = descirptionText;
		m_costText.Text = costText;

		// Uses the world-space collider bounds as the button size.
		base.width = this.GetComponent<Collider>().bounds.size.x;
		base.height = this.GetComponent<Collider>().bounds.size.y;

		base.AddSpriteText( m_descriptionText );
		base.AddSpriteText( m_costText );
		ClippableMeshView cmv = m_bkgObj.GetComponent<ClippableMeshView>();
		// Each mesh is reset to unit scale, then refreshed from its renderer's current texture.
		// The cast throws InvalidCastException if that texture is not a Texture2D.
		cmv.transform.localScale = Vector3.one;
		cmv.UpdateTexture( (Texture2D)m_bkgObj.gameObject.GetComponent<Renderer>().material.mainTexture );

		ClippableMeshView cmv1 = m_coinObj.GetComponent<ClippableMeshView>();
		cmv1.transform.localScale = Vector3.one;
		cmv1.UpdateTexture( (Texture2D)m_coinObj.gameObject.GetComponent<Renderer>().material.mainTexture );
		base.AddClippables( cmv1, cmv );
	}
}
