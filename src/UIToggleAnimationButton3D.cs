using System.Collections;
using UnityEngine;

/// <summary>
/// Toggle animation button. Kind of like the animation button, except this button doesn't trigger the select(or destination) function 
/// until after the animation finishes playing and ..toggles a value on the button (turns some objects/bools on or off)
/// </summary>

public class UIToggleAnimationButton3D : UIButton3D {
  public GameObject m_onObject;
  public GameObject m_offObject;
  public Animation m_animObject;
  public AnimationClip m_animClip;
  public AudioSingletonEnum m_audioIDToPlayOn;
  public AudioSingletonEnum m_audioIDToPlayOff;

  bool m_toggleValue;
  /// <summary>
  /// Setting the value also updates which of the on and off objects is shown.
  /// </summary>
  public bool ToggleValue {
    get { return m_toggleValue; }
    set { m_toggleValue = value; UpdateToggleObjects(); }
  }

  EZValueChangedDelegate m_myNewchangeDelegate;

  bool m_isWaiting = false;

  public override void SetValueChangedDelegate(EZValueChangedDelegate del) {
    m_myNewchangeDelegate = del;
    changeDelegate = WaitThenGo;
  }

  public override void OnEnable() {
    base.OnEnable();

    UpdateToggleObjects();
  }

  public override void OnDisable() {
    base.OnDisable();
    // Disabling stops the wait coroutine before it clears the flag.
    m_isWaiting = false;

    UpdateToggleObjects();
  }

  void UpdateToggleObjects() {
    if (ToggleValue) {
      if (m_onObject != null) {
        m_onObject.GetComponent<Renderer>().enabled = true;
      }

      if (m_offObject != null) {
        m_offObject.GetComponent<Renderer>().enabled = false;
      }
    }
    else {
      if (m_onObject != null) {
        m_onObject.GetComponent<Renderer>().enabled = false;
      }

      if (m_offObject != null) {
        m_offObject.GetComponent<Renderer>().enabled = true;
      }
    }
  }

  /// <summary>
  /// The delegate runs before the sound, and right away rather than after the animation.
  /// </summary>
  void SetToggle(IUIObject obj) {
    ToggleValue = !ToggleValue;

    if (m_myNewchangeDelegate != null) {
      m_myNewchangeDelegate(this);
    }

    if (ToggleValue) {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOn);
    }
    else {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOff);
    }
  }

  void WaitThenGo(IUIObject obj) {
    // The value toggles on every click, even while the animation is still waiting; only the
    // animation restart is blocked.
    SetToggle(this);

    if (!m_isWaiting) {
      m_isWaiting = true;

      if (m_animObject[m_animClip.name] == null) {
        m_animObject.AddClip(m_animClip, m_animClip.name);
      }

      m_animObject.Play(m_animClip.name);

      StartCoroutine(WaitForAnimDone());
    }
  }

  /// <summary>
  /// Clicks stay locked for the clip length in real time, so the time scale does not change the
  /// wait.
  /// </summary>
  IEnumerator WaitForAnimDone() {
    float startTime = Time.realtimeSinceStartup;
    do {
      yield return new WaitForEndOfFrame();
    } while ((Time.realtimeSinceStartup - startTime) < m_animClip.length);

    m_isWaiting = false;
  }
}
