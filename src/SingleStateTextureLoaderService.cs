/*
 * At Awake, loads one texture per configured TextureData from Resources, choosing a compressed or
 * default path, and gives each entry a new material copy carrying that texture. It then maps the
 * material each entry used before the copy to that entry. LoadRendererMaterial swaps a renderer's
 * shared material for the copy when the renderer still uses one of those originals. OnDestroy
 * resets the static flag and instance so a later instance can find itself and rebuild the map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Loads textures into a single state material.
/// 
/// This service has been dated by the introduction of the TextureLoaderService.
/// We are removing this service before sunsetting.  We are not longer worried about iPads and Androids
/// meaning that there is no need for single state versions of textures.
/// We can explain this away as extra memory for devices that can handle it.
/// 
/// </summary>
[System.Obsolete("We are removing the whole texture swapping thing. No longer needed since we are no longer supporting iPad 1.")]
public class SingleStateTextureLoaderService : MonoBehaviour {

    public TextureData[] singleStateMaterials;

    /// <summary>
    /// Keys are the materials in use before ReplaceMaterial; values are the entries whose
    /// textureMaterial now holds the copy.
    /// </summary>
    Dictionary<Material, TextureData> m_materialDictionary;

    static SingleStateTextureLoaderService m_instance = null;

    /// <summary>
    /// Static, so it spans all instances: once one Awake has built the map, any further Awake
    /// returns early until OnDestroy clears the flag.
    /// </summary>
    static bool isInitialized = false;
    public static SingleStateTextureLoaderService instance {
        get {
            if (m_instance == null) {
                // Looked up in the scene on first access; stays null when no instance exists, so
                // callers then get null.
                m_instance = FindObjectOfType(typeof (SingleStateTextureLoaderService)) as SingleStateTextureLoaderService;
                
                if (m_instance == null) {
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Reads TextureLoaderService's setting, so that service must be reachable whenever Awake runs.
    /// </summary>
    bool useCompressed {
        get {
            return TextureLoaderService.instance.useCompressed;
        }
    }
	
	void Awake () {
        if (isInitialized) {
            return;
        }

        m_materialDictionary = new Dictionary<Material, TextureData>();

        foreach (TextureData tData in singleStateMaterials) {
            // Entries that share a material are loaded only once, and the first one wins.
            if (!m_materialDictionary.ContainsKey(tData.textureMaterial)) {
                string texturePath;
                // Two locations are explicit paths, with index 1 compressed and index 0 default.
                // Compressed is chosen when forced or when the current quality level is at or
                // below the entry's threshold; for example, level 1 with threshold 2 picks index
                // 1.
                if (tData.textureLocation.Length == 2) {
                    if (useCompressed || QualitySettings.GetQualityLevel() <= tData.useCompressedForThisQualitySetting) {
                         texturePath = tData.textureLocation[ 1 ];
                    } else {
                        texturePath = tData.textureLocation[ 0 ];
                    }

                } else {
                    // Otherwise the first location is a name placed under Textures/Compressed or
                    // Textures/Default.
                    string textureFolder;
                    if (useCompressed || QualitySettings.GetQualityLevel() <= tData.useCompressedForThisQualitySetting) {
                        textureFolder = "Compressed";
                    } else {
                        textureFolder = "Default";
                    }

                    texturePath = "Textures/" + textureFolder + "/" + tData.textureLocation[ 0 ];
                }

                // A missing asset, or one that is not a Texture, gives a null element, and
                // ReplaceMaterial assigns it as the main texture.
                Texture[] tempArray = new Texture[] { Resources.Load(texturePath) as Texture};
                // ReplaceMaterial returns the material the entry used before the copy; that
                // material becomes the lookup key.
                Material origMaterial = tData.ReplaceMaterial(tempArray);
                m_materialDictionary.Add(origMaterial, tData);
            }
        }

        isInitialized = true;
	}

    public void LoadRendererMaterial(Renderer rendererToPutNewSharedMaterial){
        if (rendererToPutNewSharedMaterial == null) {
            Debug.LogWarning("[" + Time.time + "] SingleStateTextureLoaderService.LoadRendererMaterial(Renderer) received a null parameter. Taking no action.");
            return;
        }

        Material origMat = rendererToPutNewSharedMaterial.sharedMaterial;
        // A renderer whose shared material is not a mapped original, including one already
        // swapped, is left unchanged.
        if (m_materialDictionary.ContainsKey(origMat)) {
            rendererToPutNewSharedMaterial.sharedMaterial = m_materialDictionary[origMat].textureMaterial;
        }
    }

    /// <summary>
    /// Each element goes through the single-renderer overload, so null elements are logged and
    /// skipped.
    /// </summary>
    public void LoadRendererMaterial(Renderer[] renderersToPutNewSharedMaterial) {
        foreach (Renderer r in renderersToPutNewSharedMaterial) {
            LoadRendererMaterial(r);
        }
    }

    /// <summary>
    /// Clearing both statics lets the next instance be found and rebuild its map in Awake.
    /// </summary>
    void OnDestroy() {
        isInitialized = false;
        m_instance = null;
    }
}
