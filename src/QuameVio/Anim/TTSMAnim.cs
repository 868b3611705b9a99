/*
 * Wraps a SmoothMoves BoneAnimation behind the Anim type returned by the anim property that TTAnim
 * declares. The component builds one SMAnim around its own BoneAnimation on first access to that
 * property, and from then on forwards Unity's per-frame Update to it. SMAnim turns play, queue,
 * cross-fade, pause, speed, colour and visibility calls into BoneAnimation calls. It also keeps a
 * small timer state (current clip, elapsed and total time) that Play(string) sets and Update reads
 * to raise ClipCompleted once per played clip. A static helper swaps one named material on an
 * instantiated animation's BoneAnimation.
 */
using System;
using System.Collections.Generic;
using SmoothMoves;
using QuameVio.UI;
using UnityEngine;

namespace QuameVio.Anim
{
    [RequireComponent(typeof(BoneAnimation))]
    public class TTSMAnim : TTAnim
    {
        private SMAnim m_anim;

        /// <summary>
        /// Lazily creates the wrapper, so Update below does nothing until some caller has read this
        /// property at least once.
        /// </summary>
        protected override Anim anim
        {
            get
            {
                if (m_anim == null)
                {
                    m_anim = new SMAnim(GetComponent<BoneAnimation>());
                }

                return m_anim;
            }
        }

        /// <summary>
        /// Matching is case-insensitive, and the first shared material whose lowered name equals
        /// the lowered argument wins. For example, "Body" matches a material named "body". Both a
        /// missing BoneAnimation and a missing material only log a warning.
        /// </summary>
        public static void SwapMaterial(Anim instantiatedAnim, string originalMaterialName, Material newMaterial)
        {
            // The Anim is cast to UIHidable to reach its transform. Then the BoneAnimation is
            // looked up on that transform's game object.
            var boneAnim = ((UIHidable)instantiatedAnim).transform.GetComponent<BoneAnimation>();
            if (boneAnim == null)
            {
                Debug.LogWarning("[" + Time.time + "]  Could not find a BoneAnimation on " + instantiatedAnim.gameObject.name + ".");
            }
            else
            {
                // Restores the original materials before the lookup, so the search runs over the
                // restored shared material list rather than the result of an earlier swap.
                boneAnim.RestoreOriginalMaterials();
                Material origMat = null;
                originalMaterialName = originalMaterialName.ToLower();
                var mats = boneAnim.GetComponent<Renderer>().sharedMaterials;
                foreach (var mat in mats)
                {
                    if (mat.name.ToLower() == originalMaterialName)
                    {
                        origMat = mat;
                        break;
                    }
                }

                if (origMat == null)
                {
                    Debug.LogWarning("[" + Time.time + "] Could not find a material with name.ToLower() as " + originalMaterialName + " on prefab " + instantiatedAnim.gameObject.name + ".");
                }
                else
                {
                    boneAnim.SwapMaterial(origMat, newMaterial);
                }
            }
        }

        private void Update()
        {
            if (m_anim != null) m_anim.Update();
        }

        /// <summary>
        /// Timer state: m_totalTime of -1 (or any value not above 0) means no completion is being
        /// tracked. A positive value is the clip length that Update counts m_elapsedTime up to.
        /// </summary>
        protected class SMAnim : Anim, UIHidable
        {
            private float m_speed = 1f;
            private List<float> m_prePauseSpeeds;

            public event Action<string> ClipCompleted;
            /// <summary>
            /// Subscribing or unsubscribing throws NotSupportedException, so callers must not
            /// attach handlers to this event.
            /// </summary>
            public event Action LoopCycleCompleted
            {
                add { throw new NotSupportedException("Implement me if you want this functionality."); }
                remove { throw new NotSupportedException("Implement me if you want this functionality."); }
            }

            private BoneAnimation m_boneAnimation;

            private float         m_elapsedTime;
            private float         m_totalTime       = -1;
            private string        m_currentClip;
            private bool          m_animationPaused;

            public SMAnim(BoneAnimation owner)
            {
                this.m_boneAnimation = owner;
            }

            public Transform transform
            {
                get
                {
                    return m_boneAnimation.transform;
                }
            }

            public GameObject gameObject
            {
                get
                {
                    if (m_boneAnimation == null || m_boneAnimation.gameObject == null) return null;
                    return m_boneAnimation.gameObject;
                }
            }
            /// <summary>
            /// The getter reads the mesh colour's alpha. The setter instead writes alpha into the
            /// _TintColor of every renderer under this object and keeps the tint's RGB. Because it
            /// uses Renderer.material, Unity gives each renderer its own material instance.
            /// </summary>
            public float alpha
            {
                get
                {
                    return m_boneAnimation.mMeshColor.a;
                }
                set
                {
                    foreach (Renderer rend in m_boneAnimation.GetComponentsInChildren<Renderer>())
                    {
                        Color tint = rend.material.GetColor("_TintColor");
                        tint.a = value;
                        rend.material.SetColor("_TintColor", tint);
                    }
                }
            }

            public Color color
            {
                get
                {
                    return m_boneAnimation.mMeshColor;
                }
                set
                {
                    m_boneAnimation.SetMeshColor(value);
                }
            }

            public bool isPlaying
            {
                get { return m_boneAnimation.isPlaying; }
            }

            /// <summary>
            /// Stores the value and applies it to every animation state. The stored value is what
            /// the getter returns.
            /// </summary>
            public float speed
            {
                get
                {
                    return m_speed;
                }
                set
                {
                    m_speed = value;
                    foreach (AnimationStateSM anim in m_boneAnimation)
                    {
                        anim.speed = m_speed;
                    }
                }
            }

            public void Hide(bool tf)
            {
                // Hiding only toggles the root renderer, and isHidden reads the same renderer's
                // enabled flag.
                m_boneAnimation.GetComponent<Renderer>().enabled = !tf;
            }

            public bool isHidden
            {
                get { return !m_boneAnimation.GetComponent<Renderer>().enabled; }
            }

            public bool isPaused
            {
                get { return m_animationPaused; }
            }

            /// <summary>
            /// Returns null when nothing plays. Otherwise it returns the clip name of the first
            /// state, in enumeration order, that reports playing.
            /// </summary>
            public string currentClip
            {
                get
                {
                    if (!isPlaying) return null;
                    foreach (AnimationStateSM anim in m_boneAnimation)
                    {
                        if (IsPlaying(anim.clip.name))
                        {
                            return anim.clip.name;
                        }
                    }
                    Debug.LogError("[" + Time.time + "] How is a bone animation playing, but not playing any of its clips?");
                    return null;
                }
            }

            /// <summary>
            /// Pausing saves each state's speed in list order and sets it to 0. Resuming writes the
            /// saved speeds back by index, so the state list must keep the same order and count in
            /// between. Repeated calls with the same value are ignored because of the
            /// m_animationPaused flag.
            /// </summary>
            public void Pause(bool pauseAnimation)
            {
                if (pauseAnimation)
                {
                    if (!m_animationPaused)
                    {
                        m_prePauseSpeeds = new List<float>();
                        foreach (AnimationStateSM anim in m_boneAnimation.mAnimationStates)
                        {
                            m_prePauseSpeeds.Add(anim.speed);
                            anim.speed = 0;
                        }
                        m_animationPaused = true;
                    }
                }
                else
                {
                    if (m_animationPaused)
                    {
                        for (int i = 0; i < m_prePauseSpeeds.Count; i++)
                        {
                            m_boneAnimation.mAnimationStates[i].speed = m_prePauseSpeeds[i];
                        }
                        m_animationPaused = false;
                    }
                }
            }

            public void Play()
            {
                m_boneAnimation.Play();
                // No named clip is tracked now, so completion tracking stops.
                m_totalTime = -1;
                m_currentClip = string.Empty;
            }

            /// <summary>
            /// An unknown clip logs a warning and leaves the timer state untouched. Otherwise it
            /// stops everything, starts the clip, samples it so the pose is applied at once, and
            /// starts a countdown of the clip's length from zero.
            /// </summary>
            public void Play(string clipName)
            {
                if (!HasClip(clipName))
                {
                    Debug.LogWarning("[" + Time.time + "] " + gameObject.name + " does not have animation clip " + clipName);
                    return;
                }

                m_boneAnimation.Stop();
                m_boneAnimation.Play(clipName);
                m_boneAnimation.Sample();
                m_totalTime = GetLength(clipName);
                m_elapsedTime = 0;
                m_currentClip = clipName;
            }

            public void Queue(string clipName)
            {
                m_boneAnimation.PlayQueued(clipName);
            }

            /// <summary>
            /// Only the name is updated here. The timer fields stay as they were, so a running
            /// countdown continues and will report this clip's name when it fires.
            /// </summary>
            public void PlayIfNotPlaying(string clipName)
            {
                if (HasClip(clipName) && !IsPlaying(clipName))
                {
                    m_boneAnimation.Play(clipName);
                    m_currentClip = clipName;
                }
            }

            /// <summary>
            /// Picks uniformly among clips whose names start with the given text. For example,
            /// "idle" with clips idle_a and idle_b gives Random.Range(0, 2), which yields index 0
            /// or 1. An empty prefix matches every clip. With no match, nothing happens.
            /// </summary>
            public void PlayRandomClip(string containedClipName)
            {
                List<string> clipNameMatches = new List<string>();
                foreach (var clipName in clipNames)
                {
                    if (clipName.StartsWith(containedClipName))
                    {
                        clipNameMatches.Add(clipName);
                    }
                }
                if (clipNameMatches.Count > 0)
                {
                    var randomClip = clipNameMatches[UnityEngine.Random.Range(0, clipNameMatches.Count)];
                    PlayIfNotPlaying(randomClip);
                    // Set even when PlayIfNotPlaying skipped the play because the clip was already
                    // running.
                    m_currentClip = randomClip;
                }
            }

            /// <summary>
            /// Cross-fades and queued plays do not touch the timer state, so they never raise
            /// ClipCompleted.
            /// </summary>
            public void CrossFade(string clipName, float fadeTime)
            {
                m_boneAnimation.CrossFade(clipName, fadeTime);
            }

            public void QueueCrossFade(string clipName, float fadeTime)
            {
                m_boneAnimation.CrossFadeQueued(clipName, fadeTime);
            }

            public void Stop()
            {
                m_boneAnimation.Stop();
            }

            /// <summary>
            /// A missing clip yields 0. Passed on to Play(string), that leaves m_totalTime at 0, so
            /// no completion fires.
            /// </summary>
            public float GetLength(string clipName)
            {
                if (HasClip(clipName))
                {
                    return m_boneAnimation[clipName].length;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Uses each state's own name and skips null states and empty names. currentClip uses
            /// the state's clip name instead.
            /// </summary>
            public string[] clipNames
            {
                get
                {
                    List<string> names = new List<string>();
                    foreach (AnimationStateSM anim in m_boneAnimation)
                    {
                        if (anim != null && !string.IsNullOrEmpty(anim.name))
                        {
                            names.Add(anim.name);
                        }
                    }
                    return names.ToArray();
                }
            }

            public bool HasClip(string clipName)
            {
                return m_boneAnimation.AnimationClipExists(clipName);
            }

            public bool IsPlaying(string clipName)
            {
                return m_boneAnimation.IsPlaying(clipName);
            }

            /// <summary>
            /// Stops all clips, then enables only this one at full weight and the given position,
            /// and samples it to pose that single frame. The timer state is left as is.
            /// </summary>
            public void SetNormalizedTime(string clipName, float normalizedTime)
            {
                if (HasClip(clipName))
                {
                    m_boneAnimation.Stop();
                    m_boneAnimation[clipName].enabled = true;
                    m_boneAnimation[clipName].weight = 1f;
                    m_boneAnimation[clipName].normalizedTime = normalizedTime;
                    m_boneAnimation.Sample();
                }
                else
                {
                    Debug.LogWarning("[" + Time.time + "] Could not find clip " + clipName + ". Ignoring SetNormalizedTime().");
                }
            }

            /// <summary>
            /// Skipped while paused, so paused time does not count toward completion. Example: a
            /// 2-second clip with 0.5-second frames passes 2 on the fifth frame (2.5). It fires
            /// earlier if the clip stops playing.
            /// </summary>
            public void Update()
            {
                if (m_animationPaused)
                {
                    return;
                }

                if (m_totalTime > 0)
                {
                    m_elapsedTime += Time.deltaTime;
                    if (m_elapsedTime > m_totalTime || !IsPlaying(m_currentClip))
                    {
                        DispatchClipCompleted();
                        // Reset right after dispatch so the event fires only once per Play(string)
                        // call.
                        m_totalTime = -1;
                    }
                }
            }

            private void DispatchClipCompleted()
            {
                if (ClipCompleted != null) ClipCompleted(m_currentClip);
            }
        }
    }
}
