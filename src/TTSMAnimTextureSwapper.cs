/*
 * On start, swaps one bone's texture in this object's BoneAnimation from the original to the new
 * texture name within the same atlas, then removes this component.
 */
using SmoothMoves;
using UnityEngine;

[RequireComponent(typeof(BoneAnimation))]
public class TTSMAnimTextureSwapper : MonoBehaviour
{
    [SerializeField] private string m_boneName;
    [SerializeField] private string m_atlasName;
    [SerializeField] private string m_originalTextureName;
    [SerializeField] private string m_newTextureName;

    private void Start()
    {
        BoneAnimation bAnim = GetComponent<BoneAnimation>();
        bAnim.SwapBoneTexture(m_boneName, m_atlasName, m_originalTextureName, m_atlasName, m_newTextureName);
        Destroy(this);
    }
}
