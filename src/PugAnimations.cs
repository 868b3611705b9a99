/*
 * Drives the pug's bone-animation clips, particle effects, camera zoom and sounds from the
 * movement controller's state changes and from each frame's motion. Init must run first: it
 * instantiates the animation prefab once, swaps in a costume-textured material copy, subscribes
 * OnNewMovementState to the controller's NewStateEvent and starts Run; Exit unsubscribes and hides
 * the pug. Each FrameUpdate either advances the pencil-in shader fade or measures horizontal
 * speed, falls back to Idle after a quarter second without motion, scales playback speed and tilts
 * the pug toward the ground slope. Clip-completion callbacks chain one clip to the next, while
 * state events pick clips by comparing the new state id with the previous one kept in
 * m_oldMovementState.
 */
using UnityEngine;
using System.Collections;
using QuameVio.Anim;
using QuameVio.Audio;
using SmoothMoves;
using System.Collections.Generic;

/// <summary>
/// Per-frame work comes through FrameUpdate from the FrameUpdate interface; the class defines no
/// Unity Update method.
/// </summary>
public class PugAnimations : MonoBehaviour, FrameUpdate
{

    #region pugAnimation
    /// <summary>
    /// Created by InstantiatePugPrefab. FrameUpdate, Play, Queue, Exit and the state handler
    /// dereference it without a null check, so Init must have created it first.
    /// </summary>
    public Anim pugAnim { get; private set; }
    #endregion

    #region customMembers
    /// <summary>
    /// Set to null right after instantiation, so this component instantiates the prefab at most
    /// once.
    /// </summary>
    [SerializeField]
    private TTAnim m_pugAnimPrefab;
    [SerializeField]
    private Material m_defaultPugMaterial;
    [SerializeField]
    private Transform m_animParent;

    private PugMovementController m_movementController;
    private Pug m_pug;
    /// <summary>
    /// Previous movement state, used to choose transition clips. It is seeded with the first state
    /// received and replaced at the end of each event that the boost override doesn't drop.
    /// </summary>
    private MovementState m_oldMovementState;
    /// <summary>
    /// Taken from m_pug in Init. Boost.Utility indexes entry 3, so the array must hold at least
    /// four effects.
    /// </summary>
    private MultiEffect[] m_boostEffects;
    /// <summary>
    /// Updated only on frames that count as moving, so while still it holds the last position at
    /// which motion was seen.
    /// </summary>
    private Vector3 m_positionLastFrame;
    /// <summary>
    /// Horizontal speed in units per second from the last moving frame; e.g. x moving 0.2 over a
    /// 0.02 s frame gives 10.
    /// </summary>
    private float m_speedLastFrame;
    /// <summary>
    /// Seconds without a position change. Movement and every accepted state change reset it; past
    /// 0.25 s it triggers the idle fallback.
    /// </summary>
    private float m_timeSinceLastMovement;
    private Vector3 m_slopeLastFrame;
    /// <summary>
    /// While true, state events are dropped and the idle fallback is skipped.
    /// BoostAnimationOverride sets it; Init and Exit clear it.
    /// </summary>
    private bool m_boostOverride;
    /// <summary>
    /// Handle of the looping bush sound. A new loop starts only when there is none or the previous
    /// one has stopped, so repeated bush events don't stack loops.
    /// </summary>
    private ManagedAudioSource m_bushHit;

    /// <summary>
    /// Looked up at runtime with Shader.Find, so the shader has to be available in the build for
    /// the low-quality path to get it.
    /// </summary>
    private const string _lowQualityShaderName = "Particles/Alpha Blended";
    private const string _colorTexPropertyName = "_colortex";
    /// <summary>
    /// Fetched from the service locator on each access rather than cached.
    /// </summary>
    private PugRunAchievementService achievementService { get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); } }
    private AccessoryManager accManage { get; set; }
    /// <summary>
    /// Makes a second Init a no-op until Exit clears it.
    /// </summary>
    private bool initialized { get; set; }
    #endregion

    /// <summary>
    /// Indices into m_boostEffects. The slide case plays the entry whose index equals the clamped
    /// chained-flop count, so a count of 1 lights Double, 2 lights Triple and 3 lights Utility.
    /// </summary>
    public struct Boost
    {
        public const int Normal = 0;
        public const int Double = 1;
        public const int Triple = 2;
        public const int Utility = 3;
    }

    /// <summary>
    /// Clip names sent to the animation; they must match clips in the instantiated prefab. Several
    /// constant names differ from their strings (FlopUp is "StartFlop", Trip is "TripFirstHalf"),
    /// so compare through the constants.
    /// </summary>
    public class Clips
    {
        public const string Run = "DefaultRun";
        public const string JumpUp = "JumpUp";
        public const string JumpDown = "JumpDown";
        public const string JumpHitGround = "JumpHitGround";
        public const string FlopUp = "StartFlop";
        public const string FlopDown = "MidFlop";
        public const string FlopWin = "FlopWin";
        public const string FlopFail = "FlopFail";
        public const string Slide = "Slide";
        public const string SlideDone = "SlideDone";
        public const string BoostStart = "DashStart";
        public const string BoostLoop = "DashMidLoop";
        public const string BoostEnd = "DashEnd";
        public const string FloatStart = "StartFloat";
        public const string FloatLoop = "LoopFloat";
        public const string FloatEnd = "EndFloat";
        public const string WallBounce = "WallBump";
        public const string Trip = "TripFirstHalf";
        public const string Shake = "Shake";
        public const string ShakeEnd = "ShakeEnd";
        public const string TripSecondHalf = "TripSecondHalf";
        public const string TripOnly = "TripOnly";
        public const string OpenAnim = "OpenAnim";
        public const string Scamper = "Scamper";
		public const string FaceSmash = "FaceSmash";
        public const string Idle = "IdleNoBlink";
        public const string IdleBlink = "IdleBlink";
        public const string IdleMouthClosed = "IdleNoBlinkClosed";
        public const string IdleBlinkMouthClosed = "IdleBlinkClosed";
        public const string JumpFallLoop = "JumpFallLoop";
        public const string Scared = "Scared";
        public const string Bark = "Bark";
        public const string QuickJump = "JumpReference";
        public const string GetUp = "GetUp";
        public const string PugHug = "PugHug";
    }

    public class Costumes
    {
        public const string Bogart = "Bogart";
        public const string Greta = "Greta";
        public const string Ghost = "Ghost";
        public const string Yohji = "Yohji";
    }

        /// <summary>
        /// StartEffect and StopEffect act only on InvincibilitySparkle; the strobe values reach the
        /// default case and change nothing.
        /// </summary>
        public enum Effects
        {
            InvincibilitySparkle,
            SlowStrobe,
            FastStrobe
        }

        /// <summary>
        /// Reads pugAnim directly, so it needs Init to have run.
        /// </summary>
        public bool isPlaying
        {
            get { return pugAnim.isPlaying; }
        }

    public void Init(Pug pug, PugMovementController movementController)
    {
        // A second Init without an Exit in between returns here, so the handler is not subscribed
        // twice.
        if (initialized)
        {
            return;
        }
        m_pug = pug;
        // The prefab must exist before SetupPugMaterial, which swaps the material on pugAnim.
        InstantiatePugPrefab();
        SetupPugMaterial();

        m_movementController = movementController;
        m_movementController.NewStateEvent += OnNewMovementState;
        // Seeding with the current position means the first moving frame measures speed from here
        // rather than from the default Vector3.zero.
        m_positionLastFrame = pugAnim.transform.position;
        m_boostEffects = m_pug.boostEffects;
        m_boostOverride = false;
        // Boost effects, dust clouds and the leaves animation always start stopped after Init.
        foreach (MultiEffect effect in m_boostEffects)
        {
            effect.Stop();
        }
        m_pug.obstacleCloud.Stop();
        m_pug.trailDustCloud.Stop();
        m_pug.leavesSprite.StopAnim();
        // Clears any slope tilt RotateAnimations left on this transform.
        this.transform.localEulerAngles = Vector3.zero;
        pugAnim.Play(PugAnimations.Clips.Run);
        accManage = new AccessoryManager(pugAnim.transform.GetComponent<BoneAnimation>(), new AccessoryModel());
        // Setting _lineDraw and _toColor to 1 matches the start of the fade ContinueDrawing runs,
        // so a later PencilIn begins without a jump; materials without _lineDraw are left as they
        // are.
        Material[] materialList = pugAnim.gameObject.GetComponent<Renderer>().sharedMaterials;
        foreach (Material material in materialList)
        {
            if (material.HasProperty("_lineDraw"))
            {
				material.SetFloat("_lineDraw", 1.0f);
				material.SetFloat("_toColor", 1.0f);
			}

		}

        // The pug becomes visible only after the material and effects are set up.
        pugAnim.Hide(false);
        initialized = true;
    }

    private bool pencilingIn { get ; set; }
    private float elapsedTime { get; set; }
    private float totalTime { get; set; }
    private Material pickedMaterial { get; set; }
    /// <summary>
    /// Starts a 2 s fade. While pencilingIn is set, FrameUpdate calls only ContinueDrawing and
    /// skips speed, idle and tilt handling.
    /// </summary>
    public void PencilIn()
    {
        pencilingIn = true;
        totalTime = 2.0f;
        elapsedTime = 0.0f;
        
    }

    /// <summary>
    /// _lineDraw falls from 1 to 0 over the first second; _toColor stays at 1 through the first
    /// second and falls to 0 over the second. E.g. at 1.5 s elapsed, lineDraw = clamp(-0.5) = 0 and
    /// toColor = clamp(0.5) = 0.5.
    /// </summary>
    public void ContinueDrawing()
    {
        elapsedTime += Time.deltaTime;
        float lineDraw = Mathf.Clamp(1.0f - elapsedTime, 0.0f, 1.0f);
        float toColor = Mathf.Clamp(2.0f - elapsedTime, 0.0f, 1.0f);
        Material[] materialList = pugAnim.gameObject.GetComponent<Renderer>().sharedMaterials;
        foreach (Material material in materialList)
        {
            if ( material.HasProperty("_lineDraw") )
            {
                material.SetFloat("_lineDraw", lineDraw);
                material.SetFloat("_toColor", toColor);
            }
            
        }
        // Once 2 s have passed the pop plays and pencilingIn clears, so normal FrameUpdate
        // handling resumes next frame. The pencilingIn check keeps a direct call made outside a
        // fade from playing the pop.
        if (totalTime > 0.0f && elapsedTime >= totalTime && pencilingIn)
        {
            pencilingIn = false;
            m_pug.pugDrawnPop.Play();
        }
    }

    private void SetupPugMaterial()
    {
        // Quality level 0 counts as low quality and switches the copy to the alpha-blended
        // particle shader.
        bool isLowQuality = QualitySettings.GetQualityLevel() < 1;

        string costumeName = ServiceLocator.Get.GetService<InventoryService>().GetCurrentCostume();

        // Edits go to a copy, so the default material asset itself is not modified.
        Material newMat = new Material(m_defaultPugMaterial);

        if (isLowQuality)
        {
            newMat.shader = Shader.Find(_lowQualityShaderName);
        }

        Texture newTexture = PugTextures.GetPugTexture(costumeName, false);
        // With no texture found, the copy keeps the default material's texture and only a warning
        // is logged.
        if(newTexture == null)
        {
            Debug.LogWarning("[" + Time.time +
             "] Could not find Pug's texture for " + costumeName + "!");
        }
        else
        {
            // Shaders with a _colortex property take the costume texture there; any other shader
            // gets it as the main texture.
            if (newMat.HasProperty(_colorTexPropertyName))
            {
                newMat.SetTexture(_colorTexPropertyName, newTexture);
            }
            else
            {
                newMat.mainTexture = newTexture;
            }
        }

        // The material to replace on pugAnim is found by the default material's name.
        TTSMAnim.SwapMaterial(pugAnim, m_defaultPugMaterial.name, newMat);

        // After the swap, assets no longer referenced can be freed.
        Resources.UnloadUnusedAssets();
    }

    private void InstantiatePugPrefab()
    {
        // ReferenceEquals tests for a real null reference and bypasses Unity's overloaded ==,
        // which also treats destroyed objects as null; a pugAnim whose object was destroyed is
        // therefore not recreated here.
        if (ReferenceEquals(pugAnim, null))
        {
            if (m_pugAnimPrefab == null)
            {
                Debug.LogError("[" + Time.time + "] PugAnimations has no animations to show!");
            }
            else
            {
                // Spawned at the parent's position, then parented with unit local scale so it
                // follows m_animParent.
                pugAnim = Instantiate(m_pugAnimPrefab, m_animParent.position, Quaternion.identity) as TTAnim;
                pugAnim.transform.parent = m_animParent;
                pugAnim.transform.localScale = Vector3.one;
                // Clip completion drives AnimCompleteDelegate, which chains the clips.
                pugAnim.ClipCompleted += AnimCompleteDelegate;
                pugAnim.color = new Color( 0.5f, 0.5f, 0.5f, 1f );
                // With the prefab reference dropped, a later call after pugAnim is lost logs the
                // no-animations error instead of instantiating again.
                m_pugAnimPrefab = null;
            }
        }
    }

    /// <summary>
    /// Removes the NewStateEvent subscription, so a later Init attaches the handler once again.
    /// </summary>
    public void Exit()
    {
        initialized = false;
        m_movementController.NewStateEvent -= OnNewMovementState;
        // Exit needs Init to have set pugAnim and the controller. It hides the pug, boost effects
        // and leaves and clears the override, but leaves the dust clouds as they are.
        pugAnim.Hide(true);
        StopAllBoostEffects();
        m_pug.leavesSprite.Hide(true);
        m_boostOverride = false;
    }

    #region FrameUpdate Methods
    public void FrameUpdate()
    {
        // During a fade, position tracking, the idle fallback and tilt all pause, then resume once
        // the fade ends.
        if (pencilingIn)
        {
            ContinueDrawing();
            return;
        }

        // Playback speed uses m_speedLastFrame from an earlier frame, because this frame's speed
        // is measured below.
        UpdateAnimSpeed();
        // Unity's Vector3 == treats positions within a tiny tolerance as equal. The boost override
        // forces the moving branch even when the pug stands still.
        if (!m_boostOverride && m_positionLastFrame == pugAnim.transform.position)
        {
            m_timeSinceLastMovement += Time.deltaTime;
            // After more than 0.25 s still (e.g. 16 frames of 1/60 s, about 0.267 s), Idle starts
            // unless an idle, shake or face-smash clip is current; a null or empty clip name also
            // falls back to Idle.
            if (m_timeSinceLastMovement > 0.25f)
            {
                string currentClip = pugAnim.currentClip;
                if (string.IsNullOrEmpty(currentClip) ||
                    (currentClip != PugAnimations.Clips.Idle &&
                     currentClip != PugAnimations.Clips.IdleBlink &&
                     currentClip != PugAnimations.Clips.ShakeEnd &&
                     currentClip != PugAnimations.Clips.Shake &&
					 currentClip != PugAnimations.Clips.FaceSmash))
                {
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.Idle);
                }
            }
        }
        else
        {
            // deltaTime is zero when timeScale is 0, so the division is skipped and the previous
            // speed kept.
            if (Time.deltaTime > 0)
            {
                // Only x displacement counts; e.g. x going from 3.0 to 3.1 in 0.02 s gives 5 units
                // per second.
                m_speedLastFrame = (pugAnim.transform.position.x - m_positionLastFrame.x) / Time.deltaTime;
            }
            // The position and still timer update only in this branch, so during the boost
            // override the timer stays at zero.
            m_positionLastFrame = pugAnim.transform.position;
            m_timeSinceLastMovement = 0f;
        }
        // Tilt runs on every frame outside a fade, whether the pug moves or not.
        RotateAnimations();
    }
    #endregion

    #region PugAnimationsInterface

    public void Hide(bool tf)
    {
        pugAnim.Hide(tf);
    }

    public void Play(string clipName)
    {
        // Unlike the direct pugAnim.Play calls elsewhere in this class, an unknown clip is logged
        // and ignored here.
        if (pugAnim.HasClip(clipName))
        {
            pugAnim.Play(clipName);
        }
        else
        {
            Debug.LogWarning("[" + Time.time +
             "] Cannot find clip " + clipName + ". Ignoring PlayClip request.");
        }
    }

    public void Queue(string clipName)
    {
        // Same existence check as Play; an unknown clip is logged and nothing is queued.
        if (pugAnim.HasClip(clipName))
        {
            pugAnim.Queue(clipName);
        }
        else
        {
            Debug.LogWarning("[" + Time.time +
             "] Cannot find clip " + clipName + ". Ignoring Queue request.");
        }
    }

    public bool IsPlaying(string clipName)
    {
        return pugAnim.IsPlaying(clipName);
    }

    public void StartEffect(Effects effectToStart)
    {
        switch (effectToStart)
        {
           case Effects.InvincibilitySparkle:
                m_pug.invincibilityEffect.Play();
                break;
                default:
                    break;
        }
    }

    public void StopEffect(Effects effectToStop)
    {
        switch (effectToStop)
        {
            case Effects.InvincibilitySparkle:
                m_pug.invincibilityEffect.Stop();
                break;
            default:
                break;
        }
    }

    public void BoostAnimationOverride(bool tf)
    {
        // Setting true starts the utility effect and trail dust and, unless a boost clip is
        // already playing, starts BoostStart with BoostLoop queued. Setting false only clears the
        // flag; effects and clips keep running until a later state event changes them.
        m_boostOverride = tf;
        Debug.Log("[" + Time.time + "] PugAnimations got boost override: " + tf);
        if (tf)
        {
            m_boostEffects[Boost.Utility].Play();
            m_pug.obstacleCloud.Stop();
            m_pug.trailDustCloud.Play();
            // don't override animation if boosting from slide
            if (!(pugAnim.IsPlaying(PugAnimations.Clips.BoostStart) ||
                 pugAnim.IsPlaying(PugAnimations.Clips.BoostLoop) ||
                 pugAnim.IsPlaying(PugAnimations.Clips.BoostEnd)))
            {
                pugAnim.Play(PugAnimations.Clips.BoostStart);
                pugAnim.Queue(PugAnimations.Clips.BoostLoop);
            }
        }
    }

    public void BoostEffectOn()
    {
        // Starts the same effects as the override plus a 0.6 zoom, but leaves clips and the
        // override flag alone.
        m_boostEffects[Boost.Utility].Play();
        PugCamera.instance.zoomController.SetZoom(0.6f);
        m_pug.obstacleCloud.Stop();
        m_pug.trailDustCloud.Play();
    }

    #endregion

    #region MovementState Methods
    private void UpdateAnimSpeed()
    {
        // Run and Scamper play at the measured speed divided by the configured run speed, times
        // timeScale; e.g. 12 units/s with runSpeed 8 at timeScale 1 gives 1.5. With deltaTime
        // zero, clips other than PugHug get 0; the remaining clips, FlopUp included, keep the
        // initial 1.
        float newSpeed = 1f;
        if (Time.deltaTime > 0f && pugAnim.currentClip == PugAnimations.Clips.Run)
        {
            newSpeed = Time.timeScale * m_speedLastFrame / SettingsService.Instance.pugSettings.runSpeed;
        }
        else if (Time.deltaTime > 0f && pugAnim.currentClip == PugAnimations.Clips.Scamper)
        {
            newSpeed = Time.timeScale * m_speedLastFrame / SettingsService.Instance.pugSettings.runSpeed;
        }
        else if (Time.deltaTime == 0f && pugAnim.currentClip != PugAnimations.Clips.PugHug)
        {
            newSpeed = 0f;
        }
        else if (pugAnim.currentClip != PugAnimations.Clips.FlopUp &&
                  pugAnim.currentClip != PugAnimations.Clips.PugHug)
        {
            newSpeed = 1f;
        }
        // A paused animation and the PugHug clip keep whatever speed they already have.
        if (!pugAnim.isPaused && pugAnim.currentClip != PugAnimations.Clips.PugHug)
        {
            // Abs makes leftward movement, a negative speed, play forward at the same rate.
            pugAnim.speed = Mathf.Abs(newSpeed);
        }
    }

    void RotateAnimations()
    {
        // localEulerAngles.z reads back in the 0–360 range, so a -20° tilt reads as 340.
        float currentZRotation = this.transform.localEulerAngles.z;
        float desiredRotation;
        // Grounded, non-balloon states tilt to the last tile's slope: the angle between the slope
        // and the right axis, negated when slope.y is 0 or less. E.g. slope (1,1) gives 45 and
        // (1,-1) gives -45.
        if (m_movementController.isGrounded && !m_movementController.currentMovementState.id.StartsWith("balloon"))
        {
            desiredRotation = Vector2.Angle(m_movementController.lastTileTouched.slope, Vector3.right);
            if (m_movementController.lastTileTouched.slope.y <= 0f)
            {
                desiredRotation *= -1;
            } 
        }
        else
        {
            desiredRotation = 0f;
        }
        // if more than a quarter second has passed since last tiletouched rotate pug to straight
        if(Time.time > m_movementController.lastTileTouchedTime + 0.25)
        {
            desiredRotation = 0.0f;
        }
        if (currentZRotation != desiredRotation)
        {

            if (desiredRotation <= 0f && currentZRotation > 180f)
            {
                // This handles the problem of 359 being rotated to -40 and rotating the dumb way 
                // but creates the opposite problem when rotating from 40 to 360 there just needs to be a combo of both checks
                desiredRotation += 360f;
            }
            // Turns at 360°/s, or three times that when the target is the larger angle; at 0.02 s
            // a frame that is 7.2° or 21.6°. E.g. from 350 toward -30, the target becomes 330 and
            // drops 7.2° a frame.
            float rotationSpeed = 360 * Time.deltaTime;
            if (desiredRotation > currentZRotation)
            {
                rotationSpeed *= 3; // make getting up faster than falling
            }
            // MoveTowards never overshoots, so the angle settles exactly on the target.
            desiredRotation = Mathf.MoveTowards(currentZRotation, desiredRotation, rotationSpeed);
            this.transform.localEulerAngles = new Vector3(0f, 0f, desiredRotation);
        }
    }
    #endregion

    #region Animation Methods
    /// <summary>
    /// One-shot clips chain to the next clip, clips meant to loop forever only log a warning if
    /// they end, and OpenAnim or unlisted names change nothing. The speed is then recomputed
    /// because the new clip may be Run or Scamper.
    /// </summary>
    public void AnimCompleteDelegate(string clipName)
    {
        switch (clipName)
        {
            case PugAnimations.Clips.JumpDown:
                pugAnim.Play(PugAnimations.Clips.JumpFallLoop);
                break;
            case PugAnimations.Clips.JumpHitGround:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.FlopUp:
                pugAnim.Play(PugAnimations.Clips.FlopDown);
                break;
            case PugAnimations.Clips.FlopDown:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] FlopDown animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.FlopWin:
                pugAnim.Play(PugAnimations.Clips.Slide);
                break;
            case PugAnimations.Clips.FlopFail:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.Slide:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] Slide animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.SlideDone:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.BoostStart:
                pugAnim.Play(PugAnimations.Clips.BoostLoop);
                break;
            case PugAnimations.Clips.BoostLoop:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] BoostLoop animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.BoostEnd:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.FloatStart:
                pugAnim.Play(PugAnimations.Clips.FloatLoop);
                break;
            case PugAnimations.Clips.FloatLoop:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] FloatLoop animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.FloatEnd:
                // Landing dust for the float exit, then the fall loop continues until a landing
                // state arrives.
                m_pug.floorDustCloud.Play();
                pugAnim.Play(PugAnimations.Clips.JumpFallLoop);
                break;
            case PugAnimations.Clips.WallBounce:
                // Chooses by ground contact at the moment the bounce clip ends.
                if (m_movementController.isGrounded)
                {
                    pugAnim.Play(PugAnimations.Clips.Run);
                }
                else
                {
                    pugAnim.Play(PugAnimations.Clips.JumpFallLoop);
                }
                break;
            case PugAnimations.Clips.Trip:
                pugAnim.Play(PugAnimations.Clips.TripSecondHalf);
                // Here m_oldMovementState holds the latest handled state, because the handler
                // stores each new state when it finishes.
                if (m_oldMovementState.id == "bush")
                {
                    m_pug.leavesSprite.Hide(false);
                    m_pug.leavesSprite.PlayAnim(0); // spasm
                }
                break;
            case PugAnimations.Clips.Shake:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] Shake animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.ShakeEnd:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.TripSecondHalf:
                pugAnim.Play(PugAnimations.Clips.Run);
                break;
            case PugAnimations.Clips.OpenAnim:

                break;
            case PugAnimations.Clips.Scamper:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] Scamper animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.Idle:
                // Each idle cycle rolls again: a 15% chance of IdleBlink, otherwise Idle, so
                // roughly one cycle in seven blinks.
                if (Random.value < 0.15)
                {
                    pugAnim.Play(PugAnimations.Clips.IdleBlink);
                }
                else
                {
                    pugAnim.Play(PugAnimations.Clips.Idle);
                }
                break;
            case PugAnimations.Clips.IdleBlink:
                if (Random.value < 0.15)
                {
                    pugAnim.Play(PugAnimations.Clips.IdleBlink);
                }
                else
                {
                    pugAnim.Play(PugAnimations.Clips.Idle);
                }
                break;
            case PugAnimations.Clips.JumpFallLoop:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] JumpFallLoop animation ended. This should never happen as the animation is on an endless loop.");
                break;
            case PugAnimations.Clips.Scared:
                Debug.LogWarning("[" + Time.time + this.GetType() + "] Scared animation ended. This should never happen as the animation is on an endless loop.");
                break;
            default:
                break;
        }
        UpdateAnimSpeed();
    }
    #endregion

    #region Movement State Delegate

    private void OnNewMovementState(MovementState newMovementState)
    {
        // Dropped events also skip the m_oldMovementState update, so after the override the next
        // state is compared with the state from before it.
        if (m_boostOverride)
        {
            // ignore changes while in boosting....
            return;
        }
        // On the first event the old state is the new one; e.g. a first "run" matches none of the
        // transition branches and only starts Run if it isn't already playing.
        if (m_oldMovementState == null)
        {
            m_oldMovementState = newMovementState;
        }
        // Each accepted state change restarts the still timer, so the idle fallback waits another
        // 0.25 s.
        m_timeSinceLastMovement = 0f;
        
        // Matching is by id string. Ids without a case change no clip or effect but still become
        // the old state and refresh the speed.
        switch (newMovementState.id)
        {
            case "scamper":
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();

                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.Scamper);
                break;
            
            case "tire":
                pugAnim.Play(PugAnimations.Clips.Run);
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();

                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_TIRE_COLLIDE);
                achievementService.PugTireRide();
                break;
            
            case "bush":
                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.TripOnly);
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();

                if (m_bushHit == null || !m_bushHit.isPlaying)
                {
                    m_bushHit = ServiceLocator.Get.GetService<AudioService>().PlaySoundLoop(AudioSingletonEnum.PUG_BUSH_COLLIDE);
                    ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_CONFUSED);
                }
                achievementService.PugBushShake();
                break;

            case "shake":
                m_pug.trailDustCloud.Stop();
                pugAnim.Play(PugAnimations.Clips.Shake);
                m_pug.leavesSprite.PlayAnim(1); //shake
                break;

            case "jumpup":
                pugAnim.Play(PugAnimations.Clips.JumpUp);
                m_pug.trailDustCloud.Stop();

                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_JUMP);
                achievementService.PugJump();
                break;

            case "freefall":
                // Falling out of a balloon state plays FloatEnd, which chains to JumpFallLoop;
                // otherwise JumpDown, which also chains there.
                if (m_oldMovementState.id == "balloondown" || m_oldMovementState.id == "balloonup")
                {
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.FloatEnd);
                }
                else
                {
                    pugAnim.Play(PugAnimations.Clips.JumpDown);
                }
                m_pug.trailDustCloud.Stop();
                break;

            case "balloonup":
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();

                // Re-entering balloonup while FloatLoop plays doesn't restart the float intro.
                if (!string.Equals(pugAnim.currentClip, PugAnimations.Clips.FloatLoop))
                {
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.FloatStart);
                    pugAnim.Queue(PugAnimations.Clips.FloatLoop);
                }
                break;

            case "balloondown":
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();

                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.FloatLoop);
                break;

            case "freefallending":
                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.JumpHitGround);
                m_pug.trailDustCloud.Stop();
                break;

            case "balloonending":
                m_pug.trailDustCloud.Stop();

                // The pop sound and FloatEnd come only when the previous state was a balloon
                // state.
                if (m_oldMovementState.id == "balloondown" || m_oldMovementState.id == "balloonup")
                {
                    ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.BALLOON_POP);
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.FloatEnd);
                }
                break;

            case "flop":
                Debug.Log("[" + Time.time + "] Got new movement state flop playing FlopUp clip.");
                m_pug.trailDustCloud.Stop();
                pugAnim.Play(PugAnimations.Clips.FlopUp);
                break;

            case "flopfail":
                StopAllBoostEffects();
                pugAnim.Play(PugAnimations.Clips.FlopFail);
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_FLOP_FAIL);
                m_pug.floorDustCloud.Play();
                break;

            case "flopfailground":
                Debug.Log("[" + Time.time + "] Got new movement state flopfailground playing TripOnly clip.");
                pugAnim.Play(PugAnimations.Clips.TripOnly);
                m_pug.floorDustCloud.Play();
                break;

            case "slide":
                // Coming from flopfailground keeps the TripOnly clip and skips the win clip, combo
                // sound and boost effects; only zoom and dust below still run.
                if (m_oldMovementState.id != "flopfailground")
                {
                    pugAnim.Play(PugAnimations.Clips.FlopWin);
                    if (m_oldMovementState.id == "flop")
                    {
                        m_pug.pugDrawnPop.Play();

                        PugCamera.instance.Bump();
                        // The chained-flop count is clamped to 0–3. A count of 0 plays no combo
                        // sound but still starts effect 0, and the loop plays only the entry at
                        // that index and stops the rest; e.g. 5 chained flops clamp to 3, lighting
                        // the Utility entry.
                        int boost = Mathf.Clamp(FlopMovementState.successfulChainedFlops, 0, 3);

                        switch (boost)
                        {
                            case 1:
                                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_COMBO_1);
                                break;
                            case 2:
                                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_COMBO_2);
                                break;
                            case 3:
                                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_COMBO_3);
                                break;
                        }
                        achievementService.PugSlide(boost);

                        for (int i = 0; i < m_boostEffects.Length; i++)
                        {
                            if (i == boost)
                            {
                                m_boostEffects[i].Play();
                            }
                            else
                            {
                                m_boostEffects[i].Stop();
                            }
                        }
                    }
                    else
                    {
                        // A slide that doesn't follow a flop reports 0 to the achievement service.
                        achievementService.PugSlide(0);
                    }
                }

                PugCamera.instance.zoomController.SetZoom(0.7f, 1);
                m_pug.trailDustCloud.Play();
                m_pug.floorDustCloud.Play();
                break;

            case "boost":
                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.BoostStart);
                Debug.Log("[" + Time.time + "] Playing clip Boost Start");
                // Normal boost uses entry 0; boostutility below uses entry 3 with a zoom call that
                // passes no second argument.
                m_boostEffects[PugAnimations.Boost.Normal].Play();
                PugCamera.instance.zoomController.SetZoom(0.6f, 0.5f);
                m_pug.obstacleCloud.Stop();
                m_pug.trailDustCloud.Play();
                break;

            case "boostutility":
                pugAnim.PlayIfNotPlaying(PugAnimations.Clips.BoostStart);
                Debug.Log("[" + Time.time + "] Playing clip Boost Start for boost utility.");
                m_boostEffects[PugAnimations.Boost.Utility].Play();
                PugCamera.instance.zoomController.SetZoom(0.6f);
                m_pug.obstacleCloud.Stop();
                m_pug.trailDustCloud.Play();
                break;

            case "tumble":
                Debug.Log("[" + Time.time + "] Got new movement state tumble playing FlopFail clip.");
                pugAnim.Play(PugAnimations.Clips.FlopFail);
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_WHIMPER);
                StopAllBoostEffects();
                m_pug.trailDustCloud.Play();
                m_pug.floorDustCloud.Play();
                break;

            case "bounce":
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_BOUNCED);
                pugAnim.Play(PugAnimations.Clips.WallBounce);
                StopAllBoostEffects();
                m_pug.obstacleCloud.Play();
                m_pug.trailDustCloud.Stop();
                break;

            case "run":
            {
                // Returning to run resets zoom and hides the leaves. The clip then depends on the
                // previous state, with each transition clip played before Run is queued.
                PugCamera.instance.zoomController.SetZoom(1f, 5f);
                StopAllBoostEffects();
                m_pug.trailDustCloud.Stop();
                m_pug.leavesSprite.StopAnim();
                m_pug.leavesSprite.Hide(true);
                if (m_oldMovementState.id == "freefall" ||
                    m_oldMovementState.id == "freefallending")
                {
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.JumpHitGround);
                    pugAnim.Queue(PugAnimations.Clips.Run);
                    m_pug.floorDustCloud.Play();
                }
                else if (m_oldMovementState.id == "flop")
                {
                    pugAnim.Play(PugAnimations.Clips.FlopFail);
                    pugAnim.Queue(PugAnimations.Clips.Run);
                    m_pug.floorDustCloud.Play();
                }
                else if (m_oldMovementState.id == "slide")
                {
                    // Change to moving state after slide
                   Debug.Log("[" + Time.frameCount + "] " + this.GetType() + "::OnNewMovementState Old ID is slide, new is run");
                    pugAnim.Play(PugAnimations.Clips.SlideDone);
                    pugAnim.Queue(PugAnimations.Clips.Run);
                }
                else if (m_oldMovementState.id == "boost" || m_oldMovementState.id == "boostutility")
                {
                    pugAnim.Play(PugAnimations.Clips.BoostEnd);
                    pugAnim.Queue(PugAnimations.Clips.Run);
                    StopAllBoostEffects();
                } else if (m_oldMovementState.id != "shake")
                {
                    pugAnim.PlayIfNotPlaying(PugAnimations.Clips.Run);
                }
            }
            break;
        }

        // Stored after the switch so every case above sees the previous state; the speed refresh
        // then applies to the clip just started.
        m_oldMovementState = newMovementState;
        UpdateAnimSpeed();
    }

    public void StopAllBoostEffects()
    {
        // m_boostEffects is filled in Init, so calling this before Init throws on the null array.
        foreach (MultiEffect effect in m_boostEffects)
        {
            effect.Stop();
        }
    }
    #endregion
}
