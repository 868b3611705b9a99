/*
 * Drives a group of UIAnimatorSequencer objects through one transition at a time. Only the
 * controller sequencer passed to the constructor is listened to: its intro or outro event invokes
 * the stored callback and clears m_transitionActive. The added sequencers are just started
 * alongside it. Calls to TransitionIn or TransitionOut made while a transition is active are
 * ignored. CleanUp unsubscribes from the controller's events and drops the callbacks and added
 * sequencers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnimatorSequencerController {
  private System.Action m_transitionInDoneCallback;
  private System.Action m_transitionOutDoneCallback;

  private UIAnimatorSequencer m_controllerAnimSequencer;

  private List<UIAnimatorSequencer> m_otherAnimSequencers = new List<UIAnimatorSequencer>();
  private bool m_transitionActive;

  public UIAnimatorSequencerController(UIAnimatorSequencer controller) {
    m_controllerAnimSequencer = controller;
    m_controllerAnimSequencer.introAnimDone += IntroAnimDoneCallback;
    m_controllerAnimSequencer.outroAnimDone += OutroAnimDoneCallback;
  }

  public void CleanUp() {
    m_controllerAnimSequencer.introAnimDone -= IntroAnimDoneCallback;
    m_controllerAnimSequencer.outroAnimDone -= OutroAnimDoneCallback;

    m_transitionInDoneCallback = null;
    m_transitionOutDoneCallback = null;
    m_otherAnimSequencers.Clear();
  }

  public void AddGenericAnimSequence(UIAnimatorSequencer newAnimSeq) {
    m_otherAnimSequencers.Add(newAnimSeq);
  }

  /// <summary>
  /// The parameterless overloads pass an empty method, replacing any callback set earlier once the
  /// transition starts.
  /// </summary>
  public void TransitionIn() {
    TransitionIn(TransitionInDoneDefault);
  }

  public void TransitionIn(System.Action FunctionToCallOnEnd) {
    if (!m_transitionActive) {
      m_transitionActive = true;
      m_transitionInDoneCallback = FunctionToCallOnEnd;

      // The controller one does callbacks on when they're all done
      m_controllerAnimSequencer.TransitionIn();

      foreach (UIAnimatorSequencer anim in m_otherAnimSequencers) {
        anim.TransitionIn();
      }
    }
  }

  public void TransitionOut() {
    TransitionOut(TransitionOutDoneDefault);
  }

  public void TransitionOut(System.Action FunctionToCallOnEnd) {
    if (!m_transitionActive) {
      m_transitionActive = true;
      m_transitionOutDoneCallback = FunctionToCallOnEnd;

      // The controller one does callbacks on when they're all done
      m_controllerAnimSequencer.TransitionOut();

      foreach (UIAnimatorSequencer anim in m_otherAnimSequencers) {
        anim.TransitionOut();
      }
    }
  }

  /// <summary>
  /// Replaces the callback without starting a transition; a later TransitionIn call overwrites it.
  /// </summary>
  public void SetTransitionInCallback(System.Action functionToCall) {
    m_transitionInDoneCallback = functionToCall;
  }

  public void SetTransitionOutCallback(System.Action functionToCall) {
    m_transitionOutDoneCallback = functionToCall;
  }

  /// <summary>
  /// The callback runs before the flag is cleared, so a transition started from inside it is
  /// ignored. This fires for the controller's intro played forward or its outro played backward.
  /// </summary>
  void IntroAnimDoneCallback() {
    if (m_transitionInDoneCallback != null) {
      m_transitionInDoneCallback();
    }

    m_transitionActive = false;
  }

  void OutroAnimDoneCallback() {
    if (m_transitionOutDoneCallback != null) {
      m_transitionOutDoneCallback();
    }

    m_transitionActive = false;
  }

  void TransitionInDoneDefault() {
  }

  void TransitionOutDoneDefault() {
  }
}
