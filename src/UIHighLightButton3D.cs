/*
 * Delays a 3D button's click handler until a highlight object has flashed. SetValueChangedDelegate
 * stores the caller's handler and installs WaitThenGo, which plays a sound and runs DoWaitThenGo.
 * The flash renderer is shown for m_flashTime seconds of real time, then hidden, and then the
 * stored handler is called. m_isWaiting drops further clicks until then.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Highlight button. Kind of like the animation button, except this button doesn't trigger the select(or destination) function 
/// until after the highlight object flashed
/// </summary>

public class UIHighLightButton3D : UIButton3D {
  public GameObject m_flashObject;
  public float m_flashTime = 0.5f;
  public AudioSingletonEnum m_audioIDToPlayOnClick;

  EZValueChangedDelegate m_myNewchangeDelegate;

  bool m_isWaiting = false;

  public override void SetValueChangedDelegate(EZValueChangedDelegate del) {
    m_myNewchangeDelegate = del;
    changeDelegate = WaitThenGo;

    // The flash renderer is hidden here and on enable and disable, so the button starts without
    // the highlight showing.
    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = false;
    }
  }

  public override void OnEnable() {
    base.OnEnable();

    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = false;
    }

    m_isWaiting = false;
  }

  public override void OnDisable() {
    base.OnDisable();

    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = false;
    }

    m_isWaiting = false;
  }

  void WaitThenGo(IUIObject obj) {
    if (!m_isWaiting) {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOnClick);

      StartCoroutine(DoWaitThenGo());
    }
  }

  IEnumerator DoWaitThenGo() {
    // This is set before the first yield, so a second click in the same frame is already dropped.
    m_isWaiting = true;

    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = true;
    }

    float timer = Time.realtimeSinceStartup;
    do {
      yield return new WaitForEndOfFrame();
    } while ((Time.realtimeSinceStartup - timer) <= m_flashTime);

    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = false;
    }

    if (m_myNewchangeDelegate != null) {
      m_myNewchangeDelegate(this);
    }

    m_isWaiting = false;
  }

  public void ForceFlashObject(bool onoff) {
    if (m_flashObject != null) {
      m_flashObject.GetComponent<Renderer>().enabled = onoff;
    }
  }

  //surrogate for button.ForceClick();
  public void ForceClick() {

    // WaitThenGo does not read its argument, so passing null changes nothing.
    WaitThenGo(null); ///option parameter, not needed to use for now

  }
}
