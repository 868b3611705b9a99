/*
 * Delays a 3D button's click handler. The handler passed to SetValueChangedDelegate is stored, and
 * WaitThenGo is installed in its place. A click plays a sound and starts the clip, adding it to
 * the Animation first if absent. A coroutine then fires the stored handler after 0.1 s of real
 * time; with no clip or Animation set, the handler fires at once. m_isWaiting drops clicks during
 * the wait and is reset on enable and disable.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Animation button.
/// This button doesn't trigger the select(or destination) function 
/// until after the animation finishes playing
/// </summary>

public class UIAnimationButton3D : UIButton3D {

  public Animation m_animObject;
  public AnimationClip m_animClip;
  public AudioSingletonEnum m_audioIDToPlayOnClick;

  EZValueChangedDelegate m_myNewchangeDelegate;

  bool m_isWaiting = false;

  public override void SetValueChangedDelegate(EZValueChangedDelegate del) {
    m_myNewchangeDelegate = del;
    changeDelegate = WaitThenGo;
  }

  public override void OnEnable() {
    base.OnEnable();

    m_isWaiting = false;
  }

  public override void OnDisable() {
    base.OnDisable();

    m_isWaiting = false;
  }

  void WaitThenGo(IUIObject obj) {
    if (!m_isWaiting) {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOnClick);

      if (m_animClip != null && m_animObject != null) {
        m_isWaiting = true;

        if (m_animObject[m_animClip.name] == null) {
          m_animObject.AddClip(m_animClip, m_animClip.name);
        }

        m_animObject.Play(m_animClip.name);

        StartCoroutine(WaitForAnimDone());
      }
      else if (m_myNewchangeDelegate != null) {
        m_myNewchangeDelegate(this);
      }
    }
  }

  /// <summary>
  /// Real time is used so the wait is not stretched or frozen by the time scale.
  /// </summary>
  IEnumerator WaitForAnimDone() {
    float startTime = Time.realtimeSinceStartup;
    do {
      yield return new WaitForEndOfFrame();
    } while ((Time.realtimeSinceStartup - startTime) < 0.1f);

    if (m_myNewchangeDelegate != null) {
      m_myNewchangeDelegate(this);
    }

    m_isWaiting = false;
  }
}
