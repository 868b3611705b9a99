using UnityEngine;

/// <summary>
/// Runs the pug's movement states: reads the input each frame, steps the current state and hands
/// the run's events (obstacles, boosts, revive) to the state they lead to. The states share the
/// pug's velocity through moveDirection and what the pug last touched.
/// </summary>
public class PugMovementController
{
	public event System.Action<MovementState> NewStateEvent;
	public event System.Action<float> NewBoostAmountEvent;

	private Pug m_pug;
	private MovementState m_currentMovementState;
	/// <summary>
	/// The state whose Init or FrameUpdate is running. Once it has been replaced, what it asks for
	/// no longer counts: the state that replaced it holds.
	/// </summary>
	private MovementState m_runningMovementState;
	private bool m_paused;
	private float m_boostRemaining;

	public PugInput input { get; private set; }
	public CharacterController controller { get; private set; }
	public Vector3 moveDirection { get; set; }

	/// <summary>
	/// The last ground tile the pug touched, from above or from the side, and when.
	/// </summary>
	public TerrainTile lastTileTouched { get; private set; }
	public float lastTileTouchedTime { get; private set; }
	/// <summary>
	/// When the pug last stood on something.
	/// </summary>
	public float timeLastTouchedGround { get; private set; }

	public MovementState currentMovementState
	{
		get { return m_currentMovementState; }
	}

	public float gravity
	{
		get { return SettingsService.Instance.pugSettings.gravity; }
	}

	public bool isGrounded
	{
		get { return controller.isGrounded; }
	}

	/// <summary>
	/// The wings come with the balloon buddy, which gives them to the pug.
	/// </summary>
	public bool hasWings
	{
		get { return m_pug.hasWings; }
	}

	public float currentSpeed
	{
		get { return m_currentMovementState.currentSpeed; }
	}

	/// <summary>
	/// Nothing stops the pug while the boost carries it.
	/// </summary>
	public bool isInvincible
	{
		get { return m_currentMovementState is BoyBoostMovementState; }
	}

	/// <summary>
	/// The speed the pug has above its run speed, as a share of the run speed (0 to 1): what the
	/// slides and boosts have given it and it has not yet run off.
	/// </summary>
	public float boostRemaining
	{
		get { return m_boostRemaining; }
	}

	/// <summary>The pug hands its buddy manager on; no movement state asks for it.</summary>
	public BuddyManager buddyManager
	{
		set { }
	}

	/// <summary>
	/// Every state reads the pug through MovementState.pug, so it is set before the first state is
	/// built; the pug starts falling and lands into its run.
	/// </summary>
	public void Init(Pug pug)
	{
		m_pug = pug;
		MovementState.pug = pug;
		input = new PugInput();
		controller = pug.GetComponent<CharacterController>();
		moveDirection = Vector3.zero;
		m_paused = false;
		m_boostRemaining = 0f;
		m_currentMovementState = null;
		ChangeMovementState(new FreefallMovementState(this, controller));
	}

	public void FrameUpdate()
	{
		if (m_paused)
		{
			return;
		}

		input.FrameUpdate();

		MovementState running = m_runningMovementState;
		m_runningMovementState = m_currentMovementState;
		m_currentMovementState.FrameUpdate();
		m_runningMovementState = running;

		float boost = Mathf.Clamp01((currentSpeed - SettingsService.Instance.pugSettings.runSpeed) / SettingsService.Instance.pugSettings.runSpeed);
		if (boost != m_boostRemaining)
		{
			m_boostRemaining = boost;
			if (NewBoostAmountEvent != null)
			{
				NewBoostAmountEvent(m_boostRemaining);
			}
		}
	}

	public void Exit()
	{
		if (m_currentMovementState != null)
		{
			m_currentMovementState.Exit();
			m_currentMovementState = null;
		}
		input.Exit();
	}

	/// <summary>
	/// The old state exits, the new one is set and initialised, then announced. A state that
	/// changes state from inside its Init is not announced: the state it changed to was. A change
	/// asked for by a state that has already been replaced is ignored.
	/// </summary>
	public void ChangeMovementState(MovementState newMovementState)
	{
		if (m_runningMovementState != null && m_runningMovementState != m_currentMovementState)
		{
			return;
		}

		if (m_currentMovementState != null)
		{
			m_currentMovementState.Exit();
		}
		m_currentMovementState = newMovementState;

		MovementState running = m_runningMovementState;
		m_runningMovementState = newMovementState;
		newMovementState.Init();
		m_runningMovementState = running;

		if (m_currentMovementState == newMovementState)
		{
			Debug.Log("[" + Time.time + "] Pug movement state " + newMovementState.id);
			if (NewStateEvent != null)
			{
				NewStateEvent(newMovementState);
			}
		}
	}

	public void Bush()
	{
		ChangeMovementState(new BushMovementState(this, controller));
	}

	public void Trip()
	{
		ChangeMovementState(new TumbleMovementState(this, controller));
	}

	public void RunOnTire(Rigidbody tire)
	{
		ChangeMovementState(new RunOnTireMovementState(this, controller, tire));
	}

	public void Bounce()
	{
		ChangeMovementState(new BounceMovementState(this, controller));
	}

	/// <summary>
	/// Back on its feet after the run was over: the pug drops from where it is and runs again.
	/// </summary>
	public void Revive()
	{
		m_paused = false;
		moveDirection = Vector3.zero;
		ChangeMovementState(new FreefallMovementState(this, controller));
	}

	/// <summary>
	/// Called for every collider the pug's controller touches while moving.
	/// </summary>
	public void HitSomething(ControllerColliderHit hit)
	{
		if (hit.normal.y > 0f)
		{
			timeLastTouchedGround = Time.time;
		}

		TerrainTile tile = hit.collider.GetComponent<TerrainTile>();
		if (tile != null)
		{
			lastTileTouched = tile;
			lastTileTouchedTime = Time.time;
		}
	}

	/// <summary>
	/// On: the boost flight starts. Off: the flight ends on its next frame and the pug runs on.
	/// The boosted distance counts toward the achievements.
	/// </summary>
	public void BoyBoost(bool tf)
	{
		PugRunAchievementService achievements = ServiceLocator.Get.GetService<PugRunAchievementService>();
		if (tf)
		{
			achievements.PugBoostOn(GameplayManager.instance.distanceThisRun);
			ChangeMovementState(new BoyBoostMovementState(this, controller));
		}
		else
		{
			achievements.PugBoostOff(GameplayManager.instance.distanceThisRun);
			BoyBoostMovementState.end = true;
		}
	}

	/// <summary>
	/// While paused the pug stands still in its current state.
	/// </summary>
	public void Pause(bool tf)
	{
		m_paused = tf;
	}

	/// <summary>
	/// After the boost flight: the pug falls from where the flight left it and runs on.
	/// </summary>
	public void Normalize()
	{
		ChangeMovementState(new FreefallMovementState(this, controller));
	}
}
