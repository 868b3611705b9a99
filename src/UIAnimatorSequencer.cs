/*
 * Plays intro, idle and outro clips on one Animation and raises introAnimDone or outroAnimDone
 * when a transition clip stops. A missing transition clip is replaced by the other one played
 * backwards. m_clipPlaying records what was started, with a REVERSE suffix for backward plays.
 * Once the Animation is no longer playing, Update calls EndAnimation, which compares that record
 * to decide which event to raise.
 */
using UnityEngine;

public class UIAnimatorSequencer : MonoBehaviour {
  public Animation m_animGameObj;
  public AnimationClip m_introClip;
  public AnimationClip m_idleClip;
  public AnimationClip m_outroClip;

  public event System.Action introAnimDone;
  public event System.Action outroAnimDone;

  public bool m_playIntroOnStart = true;
  public bool m_playIdleWhenIntroDone = true;

  private string m_clipPlaying = string.Empty;

  public void TransitionOut() {
    if (m_outroClip != null) {
      PlayAnim(m_outroClip);
    }
    else {
      PlayAnimReverse(m_introClip);
    }
  }

  public void TransitionIn() {
    if (m_introClip != null) {
      PlayAnim(m_introClip);
    }
    else {
      PlayAnimReverse(m_outroClip);
    }
  }

  public void PlayIdle() {
    PlayAnim(m_idleClip);
  }

  public void SetupTransitionIn() {
    TransitionIn();
    // Starts the in-transition and holds it at its starting frame by setting its speed to zero.
    m_animGameObj[(m_introClip != null ? m_introClip : m_outroClip).name].speed = 0;
  }

  void Start() {
    if (m_playIntroOnStart) {
      TransitionIn();
    }
  }

  void Update() {
    // An empty m_clipPlaying means no transition is awaiting its end, so EndAnimation runs once
    // per finished clip.
    if (!m_animGameObj.isPlaying && m_clipPlaying != string.Empty) {
      EndAnimation();
    }
  }

  void PlayAnim(AnimationClip newClip) {
    if (newClip != null) {
      if (m_animGameObj[newClip.name] == null) {
        m_animGameObj.AddClip(newClip, newClip.name);
      }
      m_animGameObj.Play(newClip.name);
      m_animGameObj[newClip.name].speed = 1.0f;
      m_animGameObj[newClip.name].time = 0.0f;
      m_clipPlaying = newClip.name;
    }
  }

  void PlayAnimReverse(AnimationClip newClip) {
    if (newClip != null) {
      if (m_animGameObj[newClip.name] == null) {
        m_animGameObj.AddClip(newClip, newClip.name);
      }
      m_animGameObj.Play(newClip.name);
      m_animGameObj[newClip.name].speed = -1.0f;
      // Starting at the clip's length with speed -1 runs it from last frame to first; a clip named
      // Intro is recorded as IntroREVERSE.
      m_animGameObj[newClip.name].time = newClip.length;
      m_clipPlaying = newClip.name + "REVERSE";
    }
  }

  void EndAnimation() {
    if (m_introClip != null) {
      if (m_introClip.name == m_clipPlaying) {
        if (introAnimDone != null) {
          introAnimDone();
        }
        if (m_playIdleWhenIntroDone) {
          PlayIdle();
        }
      }

      if (m_introClip.name + "REVERSE" == m_clipPlaying) {
        if (outroAnimDone != null) {
          outroAnimDone();
        }
      }
    }

    if (m_outroClip != null) {
      if (m_outroClip.name == m_clipPlaying) {
        if (outroAnimDone != null) {
          outroAnimDone();
        }
      }

      if (m_outroClip.name + "REVERSE" == m_clipPlaying) {
        if (introAnimDone != null) {
          introAnimDone();
        }

        if (m_playIdleWhenIntroDone) {
          PlayIdle();
        }
      }
    }

    // This clearing comes after PlayIdle has set the idle name, so the idle clip is never matched
    // and raises no event.
    m_clipPlaying = string.Empty;
  }
}
