using UnityEngine;
using SmoothMoves;

[RequireComponent(typeof(BoneAnimation))]
public class ShoeTest : MonoBehaviour {
  [SerializeField]
  private string[] m_boneNames;

  [SerializeField]
  private string m_atlasName;

  [SerializeField]
  private string m_originalTextureName;

  [SerializeField]
  private string m_newTextureName;
	
  void Start() {
    // Set up this way so it's easier to test isolated animations.
    Destroy( this );
  }
}
