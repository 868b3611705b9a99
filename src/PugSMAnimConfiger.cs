/*
 * Copies the default pug material, switches it to the alpha-blended particle shader at quality
 * level 0, applies the current costume's texture (the high-res one when asked) and swaps it into
 * the TTSMAnim on this object. After one Config call it drops its material reference, unloads
 * unused assets and destroys this component, so it configures its object once.
 */
using UnityEngine;
using QuameVio.Anim;

[RequireComponent(typeof(TTSMAnim))]
public class PugSMAnimConfiger : MonoBehaviour 
{
    public Material m_defaultPugMaterial;

    private const string _lowQualityShaderName = "Particles/Alpha Blended";
    private const string _colorTexPropertyName = "_colortex";
    
    public void Config(bool highRes = false)
    {
        bool isLowQuality = QualitySettings.GetQualityLevel() < 1;

        string costumeName = ServiceLocator.Get.GetService<InventoryService>().GetCurrentCostume();

        Material newMat = new Material(m_defaultPugMaterial);

        if (isLowQuality)
        {
            newMat.shader = Shader.Find(_lowQualityShaderName);
        }

        Texture newTexture = PugTextures.GetPugTexture(costumeName, highRes);
        if (newTexture == null)
        {
            Debug.LogWarning("[" + Time.time +
                "] Could not find Pug's texture for " + costumeName + "!");
        }
        else
        {
            if (newMat.HasProperty(_colorTexPropertyName))
            {
                newMat.SetTexture(_colorTexPropertyName, newTexture);
            }
            else
            {
                newMat.mainTexture = newTexture;
            }
        }

        TTSMAnim.SwapMaterial(GetComponent<TTSMAnim>(), m_defaultPugMaterial.name, newMat);

        // Clearing this reference lets the unload below free the default material if nothing else
        // holds it.
        m_defaultPugMaterial = null;

        Resources.UnloadUnusedAssets();

        Destroy(this);
    }
}
