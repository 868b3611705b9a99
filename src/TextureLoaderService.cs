using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks runtime skin materials keyed by material, and cross-fades every tracked material between
/// skin slots when the terrain announces a new environment.
/// </summary>
public class TextureLoaderService : MonoBehaviour {

    public bool useCompressed = false; // This is a debug/development setting that will always force the service to load compressed textures.

    private static TextureLoaderService m_instance;

    private Dictionary<Material, TextureData> m_textureDataDictionary;
    private int m_currentSkinIndex = 0;
    private int m_previousSkinIndex = 0;
    private bool m_transitioningSkins;
    private float m_transitionTime;

	public static TextureLoaderService instance {
		get{
			if( m_instance == null ){
				m_instance = FindObjectOfType(typeof(TextureLoaderService)) as TextureLoaderService;
			}
			return m_instance;
		}
	}

    // This function keeps a record of a texture and how it should be used.
    public void ProvideTextureData( TextureData incomingTextureDataToTrack ) {
        // A material or data that is already tracked is skipped, so providing the same data twice
        // loads its textures only once.
        if ( m_textureDataDictionary.ContainsKey( incomingTextureDataToTrack.textureMaterial ) == false
            && m_textureDataDictionary.ContainsValue( incomingTextureDataToTrack ) == false ) {
            // ReplaceMaterial returns the material used as the dictionary key, so renderers
            // holding that material can later be matched in LoadRendererMaterial.
            Material returnedMaterial = incomingTextureDataToTrack.ReplaceMaterial( GetTexturesFromString( incomingTextureDataToTrack.textureLocation, incomingTextureDataToTrack.useCompressedForThisQualitySetting ) );
            m_textureDataDictionary.Add( returnedMaterial, incomingTextureDataToTrack );
        }
    }

    // This function provides a texture array given a string array.
    private Texture[] GetTexturesFromString( string[] textureLocations, int useCompressedForQualitySettingsUpToThis ) {
        // Only one base name or four explicit slot names are accepted; any other count returns
        // four empty slots with nothing loaded.
        if ( textureLocations.Length != 1 && textureLocations.Length != 4 ) {
            return new Texture[4];
        }

        string textureFolder = "Default";

        // The threshold is inclusive: with a value of 2, quality level 2 also loads from the
        // Compressed folder.
        if ( (useCompressed || QualitySettings.GetQualityLevel() <= useCompressedForQualitySettingsUpToThis ) ){
            textureFolder = "Compressed";
        }

        if( textureLocations.Length == 1 ){
            string[] textureNames = new string[4];
           
            // A single base name expands to four suffixed names, e.g. "rock" becomes rock_S1,
            // rock_S2, rock_S3 and rock_S4.
            for(int i = 1; i <= 4; i++){
                textureNames[i-1] = textureLocations[0]+"_S"+i;
            }

            textureLocations = textureNames;
        }

        if( textureFolder =="Compressed" ){
            // In the Compressed folder slot 1 reuses slot 0's name, so only three distinct
            // textures are loaded.
            textureLocations[1] = textureLocations[0];
        }

        // Because the name array is overwritten in place, a four-name array passed by the caller
        // is altered as well.
        textureLocations[2] = textureLocations[3]; // Slots 2 and 3 always share the same texture.
       
        Texture[] textures = new Texture[4];
        for( int i = 0; i < 4; ++i ){   
            string locationToLoad = "Textures/" + textureFolder + "/" + textureLocations[i];
            // A path with no matching resource leaves that slot null; no error is raised here.
            textures[i] = Resources.Load( locationToLoad ) as Texture;
        }

        return textures;
    }

    // This function swaps a renderer's shared material for its tracked replacement, if there is one.
    public void LoadRendererMaterial(Renderer rendererToPutNewSharedMaterial) {
        Material originalMaterial = rendererToPutNewSharedMaterial.sharedMaterial;
        // Renderers whose material is not a tracked key keep their current material.
        if ( m_textureDataDictionary.ContainsKey( originalMaterial ) ) {
            rendererToPutNewSharedMaterial.sharedMaterial = m_textureDataDictionary[originalMaterial].textureMaterial;
        }
    }

   public void LoadRendererMaterial(Renderer[] renderersToPutNewSharedMaterial) {
        foreach (Renderer rendererToPutNewSharedMaterial in renderersToPutNewSharedMaterial) {
            LoadRendererMaterial(rendererToPutNewSharedMaterial);
        }
    }

    private void Awake() {
        Init();
    }

    /// <summary>
    /// Resets every tracked material to slot 0 with no blend, so this can be called again to
    /// restart from the first skin.
    /// </summary>
    public void Init() {
        // Automatically force compressed textures on low quality levels (for saving memory on older generation devices).
        if (QualitySettings.GetQualityLevel() <= 2) {
            useCompressed = true;
        }

        if (m_textureDataDictionary == null) {
            m_textureDataDictionary = new Dictionary<Material, TextureData>();
        }
        m_currentSkinIndex = 0;
        m_previousSkinIndex = 0;
        m_transitioningSkins = false;
        m_transitionTime = 0f;

        foreach (TextureData td in m_textureDataDictionary.Values) {
            td.textureMaterial.mainTexture = td.textures[0];
            td.textureMaterial.SetFloat("_Blend", 0f);
            // Only data that has exactly four colours gets a tint; any other count leaves the
            // material colour unchanged.
            if (td.colors.Length == 4) {
                td.textureMaterial.color = td.colors[0];
            }
        }

        // Every call adds another subscription, and Exit removes only one, so repeated Init calls
        // need matching Exit calls.
        TerrainManager.instance.NewEnvironmentTransitionEvent += this.OnNewSkinIndex;
    }

    /// <summary>
    /// Must be driven externally each frame; the cross-fade only advances while this is being
    /// called.
    /// </summary>
    public void FrameUpdate() {
        if (m_transitioningSkins == true) {
            ContinueSkinTransitions();
        }
    }

    private void ContinueSkinTransitions() {
        // Overshoot is clamped so the last pass writes exactly 1 before the transition stops.
        if (m_transitionTime > 1f) {
            m_transitionTime = 1f;
            m_transitioningSkins = false;
        }

        foreach (TextureData td in m_textureDataDictionary.Values) {
            td.textureMaterial.SetFloat("_Blend", m_transitionTime);
            if (td.colors.Length == 4) {
                td.textureMaterial.color = Color.Lerp(td.colors[m_previousSkinIndex], td.colors[m_currentSkinIndex], m_transitionTime);
            }
        }

        // The fade lasts about one second, since time goes from 0 to 1 in deltaTime steps.
        m_transitionTime += Time.deltaTime;
    }

    public void Exit() {
        TerrainManager.instance.NewEnvironmentTransitionEvent -= this.OnNewSkinIndex;
    }

    private void OnDestroy() {
        foreach (TextureData td in m_textureDataDictionary.Values) {
            td.UnloadAll();
        }

        m_instance = null;
    }

    private void OnNewSkinIndex(int newSkinIndex) {
        // A repeated index is ignored, so the same environment never restarts the fade.
        if (newSkinIndex != m_currentSkinIndex) {
            foreach (TextureData td in m_textureDataDictionary.Values) {
                // The old skin goes into _MainTex and the new one into _BufferTex, with the blend
                // reset to 0, so the fade starts from what is currently on screen.
                td.textureMaterial.SetTexture("_MainTex", td.textures[m_currentSkinIndex]);
                td.textureMaterial.SetFloat("_Blend", 0f);
                td.textureMaterial.SetTexture("_BufferTex", td.textures[newSkinIndex]);
            }
            m_transitionTime = 0f;
            m_transitioningSkins = true;
            m_previousSkinIndex = m_currentSkinIndex;
            m_currentSkinIndex = newSkinIndex;
        }
    }

}
