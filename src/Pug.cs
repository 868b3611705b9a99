/*
 * Pug forwards commands and queries to its PugAnimations and to a PugMovementController that Init
 * creates, so Init must run before the movement-backed properties, the boost event or the
 * buddyManager setter are used. A parent calls FrameUpdate, which first retires a finished
 * BoostController and then updates movement and animations; once GameOver is set it does nothing.
 * PlayingOpeningAnimation is polled on its own to step through the pencil-in intro. MultiEffect
 * starts and stops a trail and a set of particle systems together, and the trail fades out after a
 * stop.
 */
using UnityEngine;

[System.Serializable]
public class MultiEffect : MonoBehaviour
{
	public TrailRenderer trail;
	public ParticleSystem[] particles;
	bool m_isPlaying;

	/// <summary>
	/// Setting the trail time to zero keeps the trail invisible until Play sets it to one second.
	/// </summary>
	void Awake()
	{
		if (trail != null) {
			trail.time = 0;
		}
	}

	public void Play ()
	{
		m_isPlaying = true;
		if (trail != null) {
			trail.time = 1;
		}
		foreach (ParticleSystem particle in particles) {
			particle.Play();
		}
	}

	public void Stop ()
	{
		m_isPlaying = false;
		foreach (ParticleSystem particle in particles) {
			particle.Stop();
		}
	}

	void Update()
	{
		// After Stop, the trail time drops by the frame time every frame, so the trail shrinks
		// away over about a second instead of vanishing at once.
		if (m_isPlaying == false && trail != null) {
			if (trail.time > 0) {
				trail.time -= Time.deltaTime;
			}
		}

	}
}

public class Pug : MonoBehaviour, HierarchyFrameUpdate
{
	/// <summary>
	/// Handlers are added to the current movement controller, so Init's new controller does not
	/// carry earlier subscriptions.
	/// </summary>
	public event System.Action<float> NewBoostAmountEvent
	{
		add {
			this.movementController.NewBoostAmountEvent += value;
		}
		remove {
			this.movementController.NewBoostAmountEvent -= value;
		}
	}

	[SerializeField]
	PugAnimations m_pugAnimations;
	public PugAnimations pugAnimations{get{return m_pugAnimations;}}
	public PugMovementController movementController {get;private set;}
	public PugVFXs pugVFXs;

	public MagnetEffect magnetEffect;
	public MultiEffect[] boostEffects;
	public ParticleSystemSystem floorDustCloud;
	public ParticleSystemSystem obstacleCloud;
	public ParticleSystem trailDustCloud;
	public ParticleSystem pugDrawnPop;
	public PackedSprite leavesSprite;
	public ParticleSystemSystem leavesBurst;
	public MultiEffect invincibilityEffect;

	public float currentSpeed{get{return movementController.currentSpeed;}}
	public bool isInvincible{get{return movementController.isInvincible;}}
	public float boostRemaining{get{return movementController.boostRemaining;}}

	bool m_hasWings;
	const int BOOSTDISTANCE = 800;

	bool m_gameOver = false;

	int m_frameHavePassed = 0;
	bool m_hasStartedPlayingOpeningAnimation = false;
	bool m_hasPlayedOpeningAnimation = false;
	/// <summary>
	/// Time at which the intro switches to the scared pose; it is -1 until the first intro starts.
	/// </summary>
	private float m_endScaredTime = -1f; 

	BuddyManager m_buddyManager;
	public BuddyManager buddyManager{set{m_buddyManager = value;movementController.buddyManager = m_buddyManager;}}
	public bool hasWings{ get { return m_hasWings; } set { m_hasWings = value; } }
	
	BoostController m_boost = null;

	public void Bush()
	{
		movementController.Bush();
	}

	public void Hide(bool tf)
	{
		pugAnimations.Hide(tf);
	}

	public void BoostAnimationOverride(bool tf)
	{
		Debug.Log("[" + Time.time + "] Playing Pug Boost animation from Boy Powerup.");
		pugAnimations.BoostAnimationOverride(tf);
	}

	public void BoostEffectOn(bool tf)
	{
		movementController.BoyBoost(tf);
		if(tf)
		{
			pugAnimations.BoostEffectOn();
		}
	}

	/// <summary>
	/// The controller is created before pugAnimations.Init receives it, and pugAnimations is
	/// initialised before movementController.Init runs.
	/// </summary>
	public void Init(HierarchyFrameUpdate parent)
	{
		m_gameOver = false;
		movementController = new PugMovementController();
		pugAnimations.Init(this, movementController);
		movementController.Init(this);

		var particles = GetComponentsInChildren<ParticleSystem>();
		//make sure they're off
		foreach(ParticleSystem p in particles)
		{
			p.Stop();
		}

		m_hasStartedPlayingOpeningAnimation = false;
		m_hasPlayedOpeningAnimation = false;

		magnetEffect.On(false);
	}

	public void Exit()
	{
		// An active boost is exited first, so its BoyBoost(false) call reaches the movement
		// controller before movementController.Exit runs.
		if(m_boost != null)
		{
			m_boost.Exit();
			m_boost = null;
		}
		
		
		m_buddyManager = null;
		movementController.Exit();
		pugAnimations.Exit();
		m_hasPlayedOpeningAnimation = false;
		m_frameHavePassed = 0;
		m_hasStartedPlayingOpeningAnimation = false;
	}

	public void BoostUtilityUsed()
	{
		// A boost already running is replaced without its Exit being called.
		m_boost = new BoostController(this, BOOSTDISTANCE);
	}

	public void Trip()
	{
		movementController.Trip();
	}

	public void RunOnTire(Rigidbody tire)
	{
		Debug.Log("[" + Time.time + this.GetType() + "] Got run on tire command");
		movementController.RunOnTire(tire);
	}

	public void Bounce()
	{
		movementController.Bounce();
	}

	/// <summary>
	/// This only sets the flag; FrameUpdate then returns early and freezes movement and animation
	/// until CancelGameOver clears it.
	/// </summary>
	public void GameOver()
	{
		if(m_gameOver)
		{
			return;
		}

		m_gameOver = true;

	}

	public void CancelGameOver()
	{
		m_gameOver = false;
		movementController.Revive();
	}

	void OnDestroy()
	{
	
	}
	
	public bool PlayingOpeningAnimation()
	{
		// Trace with the fourth call at t = 10: calls one to three hide the pug, and call four
		// starts the pencil-in and sets m_endScaredTime to 14. Calls before t = 12 only continue
		// drawing, and calls from 12 to 14 restart IdleNoBlink with a pop if another clip has
		// taken over. The first call after 14 plays Scared and ends the intro.
		if(!m_hasPlayedOpeningAnimation)
		{
			if(m_frameHavePassed < 3)
			{
				pugAnimations.Hide(true);
				++m_frameHavePassed;
			}
			else if (!m_hasStartedPlayingOpeningAnimation)
			{
				ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PENCIL_SCRIBBLE);
				pugAnimations.Hide(false);
				pugAnimations.Play("IdleNoBlink");
				pugAnimations.PencilIn();
				m_endScaredTime = Time.time + 4f;

				m_hasStartedPlayingOpeningAnimation = true;
			}
			else if (m_endScaredTime > 0 && Time.time > m_endScaredTime - 2f && Time.time <= m_endScaredTime)
			{
				if (!pugAnimations.IsPlaying("IdleNoBlink"))
				{
					pugAnimations.Play("IdleNoBlink");
					Debug.Log("[" + Time.time + "] Playing Pop.");
					pugDrawnPop.Play();
				}
			}
			else if ( m_endScaredTime > 0 && Time.time > m_endScaredTime)
			{
				m_hasPlayedOpeningAnimation = true;
				pugAnimations.Hide(false);
				if (!pugAnimations.IsPlaying("Scared"))
				{
					pugAnimations.Play("Scared");
					ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_SCARED);
				}
			}
		}

		// This runs on every call, including after the intro has finished.
		pugAnimations.ContinueDrawing();
		
		return !m_hasPlayedOpeningAnimation;
	}
	
	public void FrameUpdate()
	{
		if(m_gameOver)
		{
			return;
		}
		// The && keeps isFinished from being read when there is no boost, and reading it is what
		// moves the boost forward.
		if(m_boost != null && m_boost.isFinished == true)
		{
			m_boost.Exit();
			m_boost = null;
		}

		movementController.FrameUpdate();
		pugAnimations.FrameUpdate();
	}

	void OnControllerColliderHit( ControllerColliderHit hit )
	{
		movementController.HitSomething(hit);
	}

	//DEBUGGING FUNCTIONS
	public void Jump()
	{
		movementController.ChangeMovementState(new JumpUpMovementState(movementController, GetComponent<CharacterController>()));
	}

	public void Flop()
	{
		// A grounded pug gets FlopMovementState; otherwise FlopFromGroundMovementState is used.
		if(movementController.isGrounded)
		{
			movementController.ChangeMovementState(new FlopMovementState(movementController, GetComponent<CharacterController>()));
		}
		else
		{
			movementController.ChangeMovementState(new FlopFromGroundMovementState(movementController,  GetComponent<CharacterController>()));
		}
	}

	public void KittyFight()
	{
		movementController.ChangeMovementState(new KittyFightMovementState(movementController, GetComponent<CharacterController>()));
	}




	
}
