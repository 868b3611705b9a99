using UnityEngine;
using System;


/// <summary>
/// This is a data storage mechanism for loading textures (editable) and loading them onto materials on a scene GameObject
/// </summary>
[Serializable]
public class TextureData {
    /// <summary>
    /// Material is defined in the prefab.
    /// </summary>
    public Material textureMaterial;
	/// <summary>
	/// Texture for a single state is defined right here in this component. Can be toggled off with boolean. This is being deprecated
	/// </summary>
	public string[] textureLocation;
	public bool singleState;
	/// <summary>
	/// If the shader supports color swapping, this will be implemented.
	/// </summary>
	public Color[] colors;
    public int useCompressedForThisQualitySetting;

    public bool m_doNotClearForBuild = false;

    static int m_materialNumber = 0;
    Texture[] m_resourceTextures;

    /// <summary>
    /// Holds on to the original texture we loaded from the prefab
    /// </summary>
    Texture m_origTexture;

    public Texture[] textures {
        get { return m_resourceTextures; }
        set { m_resourceTextures = value; }
    }

    /// <summary>
    /// Copies the material under a unique name, using a static counter shared by all instances, and
    /// loads textures[0] into it. textures must hold at least one entry, and colors must be
    /// non-null.
    /// </summary>
    public Material ReplaceMaterial(params Texture[] textures) {
        Material origMaterial = textureMaterial;
        Material newMaterial = new Material(origMaterial);
        // For example, "Pug" becomes "Pug0", then the next copy becomes "Pug3" if other copies
        // came in between.
        newMaterial.name = origMaterial.name + m_materialNumber++;

        textureMaterial = newMaterial;
        m_resourceTextures = textures;

        textureMaterial.mainTexture = textures[0];

        textureMaterial.SetFloat("_Blend", 0); //reset the blend variable
        if (colors.Length == 4){ //only two textures (with a mask in between) uses this setting
            textureMaterial.color = colors[0]; //set the default color
        }
        // The original material is returned so callers can map old to new.
        return origMaterial;
    }

    public void AssignResourceTexture(Texture t) {
        // Only the first original texture is remembered, so repeated calls still restore the
        // prefab texture on UnloadAll.
        if (m_origTexture == null) {
            m_origTexture = textureMaterial.mainTexture;
        }
        
        textureMaterial.mainTexture = t;

        m_resourceTextures = new Texture[] { t };
    }

    /// <summary>
    /// Needs to be called to unload top level textures to reduce memory
    /// </summary>
    public void UnloadAll() {
        if (m_resourceTextures != null) {
            foreach (Texture t in m_resourceTextures) {
                if (t != null) {
                    Resources.UnloadAsset(t);
                }
            }
        }
        // This is cleared even when the array was empty, so a second call does nothing beyond
        // restoring the texture.
        m_resourceTextures = null;

        if (m_origTexture != null) {
            textureMaterial.mainTexture = m_origTexture;
        }
    }
}
