/*
 * Spawns a copy of an animation prefab under a parent and starts one named clip on it. When
 * m_ignoreTimeScale is set, the component stays enabled and Update drives the clip by real elapsed
 * time, so it keeps looping whatever the game's time scale. Otherwise, or when the clip is
 * missing, Start disables the component and leaves the Animation to play on its own. On the lowest
 * quality level, SetupShader first swaps the copy's materials for ones using a cheaper particle
 * shader.
 */
using UnityEngine;
using QuameVio.UI;
using QuameVio.Anim;

public class AnimAutoplay : MonoBehaviour {
  private float elapsedTime { get; set; }

  private float totalTime { get; set; }

  private float realTimeLastFrame { get; set; }

  private Anim theAnim { get; set; }

  [UnityEngine.SerializeField]
  private Transform m_animParent;

  [UnityEngine.SerializeField]
  private TTAnim m_animPrefab;

  [UnityEngine.SerializeField]
  private string clipName;

  public bool m_ignoreTimeScale = false;

  private const string _lowQualityShaderName = "Particles/Alpha Blended";

  void Start() {
		
    // Create copy of animation with proper settings
    theAnim = Instantiate(m_animPrefab) as TTAnim;
		
    // Parenting first and then resetting local scale and position places the copy at the parent's
    // origin at unit scale.
    theAnim.transform.parent = m_animParent;
    theAnim.transform.localScale = Vector3.one;
    theAnim.transform.localPosition = Vector3.zero;
		
    // Stops the Animation component from starting its default clip by itself, so only the Play
    // call below drives it.
    theAnim.transform.GetComponent<Animation>().playAutomatically = false;
    theAnim.Hide(false);

    SetupShader();
		
    // Start playing animation
    if( theAnim.HasClip(clipName) ) {
      theAnim.Play(clipName);
      if(m_ignoreTimeScale)
      {
        elapsedTime = 0F;
        totalTime = theAnim.GetLength(clipName);
        realTimeLastFrame = Time.realtimeSinceStartup;
      }
      else
      {
        //not using manual updator, we can just leave and all should be good
        theAnim = null;
        enabled = false;
      }
    }
    else {
      // Free it up
      Debug.LogWarning("[" + Time.time + "] Cannot find clip " + clipName + " on " + theAnim.gameObject.name);
      theAnim = null;
      enabled = false;
    }
  }

  /// <summary>
  /// Only acts at quality level 0. Renderer.materials returns instance copies whose names carry an
  /// "(Instance)" suffix, so that suffix is stripped from the name passed to SwapMaterial. The
  /// texture in the "_colortex" slot becomes the new material's main texture.
  /// </summary>
  private void SetupShader() {
    Debug.Log("[" + Time.time + "] Setting up shader. Quality Level: " +
    QualitySettings.GetQualityLevel());
    // See if we need to downgrade shader
    if (QualitySettings.GetQualityLevel() < 1) {
      // Find low-quality shader
      Shader lowQualityShader = Shader.Find(_lowQualityShaderName);
      Renderer r = theAnim.transform.GetComponent<Renderer>();
      Debug.Log("[" + Time.time + "] Found shader " + lowQualityShader.name);

      // Check materials
      for (int i = 0; i < r.materials.Length; ++i) {
        if (r.materials[i].shader.name != _lowQualityShaderName) {
          // Set shader
          Material m = new Material(r.materials[i]);
          Debug.Log("[" + Time.time + "] Material's old shader is " +
          r.materials[i].shader.name);
          m.shader = lowQualityShader;
          m.mainTexture = r.materials[i].GetTexture("_colortex");
          TTSMAnim.SwapMaterial(theAnim, r.materials[i].name.Replace("(Instance)",
            string.Empty).Trim(), m);
          Debug.Log("[" + Time.time + "] Material's new shader is " +
          r.materials[i].shader.name);
        }
      }
    }
  }
	
  void Update() {
    if(m_ignoreTimeScale)
    {
      // Example: with a 2 s clip, an elapsed 1.9 plus a 0.3 s frame gives 2.2, which wraps to 0.2
      // and sets normalized time 0.1.
      elapsedTime += Time.realtimeSinceStartup-realTimeLastFrame;
      realTimeLastFrame = Time.realtimeSinceStartup;
      elapsedTime %= totalTime;
      theAnim.SetNormalizedTime(clipName, elapsedTime/totalTime);
    }
  }
}
