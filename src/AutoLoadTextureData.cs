/*
 * Hands each TextureData in the array to the shared TextureLoaderService once; later Init calls
 * return early because the flag is set.
 */
using UnityEngine;

public class AutoLoadTextureData : MonoBehaviour {
    public TextureData[] textureData;
    bool m_haveAlreadyProvidedTextureData = false;
    public void Init () {
        if (m_haveAlreadyProvidedTextureData) {
            return;
        }
        foreach (TextureData td in textureData) {
            TextureLoaderService.instance.ProvideTextureData(td);
        }
        m_haveAlreadyProvidedTextureData = true;
    }
    
}
