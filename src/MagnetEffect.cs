/*
 * Shows the magnet effect on this object's renderer and picks a black-and-white or colour texture
 * from the current environment skin. On(true) shows the renderer, subscribes to skin changes and
 * to game pause and resume, and applies the current skin. On(false) undoes those steps. Textures
 * load lazily from Resources, in a compressed or default version depending on quality level, and
 * are unloaded when the object is destroyed.
 */
using UnityEngine;

public class MagnetEffect : MonoBehaviour 
{
	public string compressedBlackAndWhite;
	public string compressedColor;
	public string defaultBlackAndWhite;
	public string defaultColor;

	/// <summary>
	/// Quality levels at or below this value load the compressed textures.
	/// </summary>
	public int useCompressedForQualitySetting;
	
	public AnimatedUVs m_Anim;
	
	private Texture m_blackAndWhiteTexture;
	private Texture m_colorTexture;
	
	/// <summary>
	/// Loaded on first use and cached, so the quality level is only read once for each texture.
	/// </summary>
	Texture blackAndWhiteTexture
	{
		get
		{
			if( m_blackAndWhiteTexture == null )
			{
				if( QualitySettings.GetQualityLevel() <= useCompressedForQualitySetting )
				{
					m_blackAndWhiteTexture = Resources.Load( compressedBlackAndWhite ) as Texture;
				}
				else
				{
					m_blackAndWhiteTexture = Resources.Load( defaultBlackAndWhite ) as Texture;
				}
			}
			
			return m_blackAndWhiteTexture;
		}
	}
	
	Texture colorTexture
	{
		get
		{
			if( m_colorTexture == null )
			{
				if( QualitySettings.GetQualityLevel() <= useCompressedForQualitySetting )
				{
					m_colorTexture = Resources.Load( compressedColor ) as Texture;
				}
				else
				{
					m_colorTexture = Resources.Load( defaultColor ) as Texture;
				}
			}
			
			return m_colorTexture;
		}
	}
	
	public void On( bool tf )
	{
		if( tf )
		{
			TerrainManager.instance.NewEnvironmentTransitionEvent += UpdateMagnetEffect;
			
			GameplayManager.instance.GamePauseEvent +=  Pause;
			GameplayManager.instance.GameResumeEvent +=  UnPause;

			GetComponent<Renderer>().enabled = true;
			// Applies the texture at once instead of waiting for the next environment change.
			UpdateMagnetEffect( TerrainManager.instance.skinIndex );
		}
		else
		{
			GetComponent<Renderer>().enabled = false;

			TerrainManager.instance.NewEnvironmentTransitionEvent -= UpdateMagnetEffect;
			
			GameplayManager.instance.GamePauseEvent -=  Pause;
			GameplayManager.instance.GameResumeEvent -=  UnPause;
		}
	}
	
	public void UpdateMagnetEffect( int newSkinIndex )
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so an
		// event that still fires after destruction does nothing here.
		if( this == null )
		{
			return;
		}

		// Skin indices 0 and 1 use the black-and-white texture; every other index uses the colour
		// one.
		if( newSkinIndex < 2 )
		{
			// Reading Renderer.material gives this renderer its own material instance, so other
			// objects that share the material are not changed.
			GetComponent<Renderer>().material.mainTexture = blackAndWhiteTexture;
		}
		else
		{
			GetComponent<Renderer>().material.mainTexture = colorTexture;
		}
	}
	
	private void Pause()
	{
		m_Anim.Pause();
	}
	
	private void UnPause()
	{
		m_Anim.UnPause();
	}
	
	private void OnDestroy()
	{
		if( m_blackAndWhiteTexture != null )
		{
			// Releases only the textures this instance actually loaded.
			Resources.UnloadAsset( m_blackAndWhiteTexture );
			m_blackAndWhiteTexture = null;			
		}
		if( m_colorTexture != null )
		{
			Resources.UnloadAsset( m_colorTexture );
			m_colorTexture = null;			
		}
	}
}
