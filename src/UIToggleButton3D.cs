/*
 * A 3D button that flips a boolean on each click, showing m_onObject's renderer when true and
 * m_offObject's when false. SetValueChangedDelegate keeps the caller's handler and installs
 * SetToggle. SetToggle flips the value, plays the on or off sound and then calls the handler.
 */
using UnityEngine;

public class UIToggleButton3D : UIButton3D {
  public GameObject m_onObject;
  public GameObject m_offObject;
  public AudioSingletonEnum m_audioIDToPlayOn;
  public AudioSingletonEnum m_audioIDToPlayOff;

  bool m_toggleValue;
  public bool ToggleValue {
    get { return m_toggleValue; }
    // Setting the value from code refreshes the renderers but plays no sound and calls no handler.
    set { m_toggleValue = value; UpdateToggleObjects(); }
  }

  EZValueChangedDelegate m_myNewchangeDelegate;

  public override void SetValueChangedDelegate(EZValueChangedDelegate del) {
    m_myNewchangeDelegate = del;
    changeDelegate = SetToggle;
  }

  public override void OnEnable() {
    base.OnEnable();

    UpdateToggleObjects();
  }

  public override void OnDisable() {
    base.OnDisable();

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

  void SetToggle(IUIObject obj) {
    ToggleValue = !ToggleValue;

    if (ToggleValue) {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOn);
    }
    else {
      ServiceLocator.Get.GetService<AudioService>().PlaySound(m_audioIDToPlayOff);
    }

    // This is called last, so the handler reads the new ToggleValue.
    if (m_myNewchangeDelegate != null) {
      m_myNewchangeDelegate(this);
    }
  }
}
