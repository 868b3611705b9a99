/*
 * Handles a failed flop in the air: horizontal speed eases from its entry value to the reverse of
 * that value, while falling speed is capped. Landing on a downward slope switches to sliding at
 * once. Otherwise the pug waits for the animation time to pass, then runs if grounded or
 * free-falls if not. It also resets the shared flop chain count.
 */
using UnityEngine;

public class FlopFailMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;
    
    private float m_initialSpeed;
    private float m_elapsedTime;
    /// <summary>
    /// Easing duration and also the point at which the state ends, in seconds.
    /// </summary>
    private const float ANIMATIONTIME = 0.93333334f;
    /// <summary>
    /// Cap on falling speed: y never goes below -1400.
    /// </summary>
    private const float HOVERSPEED = 1400f * -1f;
        
    public FlopFailMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }
    
    public override string id
    {
        get
        {
            return "flopfail";
        }
    }

    public override void Init()
    {
        FlopMovementState.successfulChainedFlops = 0;
        movementDirection = m_parent.moveDirection;
        m_initialSpeed = movementDirection.x;
    }

    public override void FrameUpdate()
    {        
        m_elapsedTime += Time.deltaTime;

        // horizontal velocity
        Vector3 curDir = movementDirection;
        // For example, an entry speed of 300 eases to -300 over the animation time.
        curDir.x = Interpolate.EaseInOutExpo(m_initialSpeed, m_initialSpeed * -1f, m_elapsedTime, ANIMATIONTIME);

        // vertical velocity
        curDir.y -=  m_parent.gravity * Time.deltaTime;
        // Clamping here keeps long falls from building up unlimited downward speed.
        if (curDir.y < HOVERSPEED)
        {
            curDir.y = HOVERSPEED;
        }

        // lock on Z plane
        curDir.z = -m_controller.transform.position.z;

        // movement
        m_controller.Move(curDir * Time.deltaTime);
        movementDirection = curDir;

        // player is grounded
        if (m_controller.isGrounded )
        {
            // we landed on a slope
            if (m_parent.lastTileTouched.slope.y < 0f )
            {
                m_parent.ChangeMovementState( new SlidingMovementState( m_parent, m_controller));
                return;
            }
            // Vertical speed is zeroed only in the stored value, after the move, so the next
            // frame's gravity starts again from zero.
            curDir.y = 0f;
            movementDirection = curDir;
        }

        // when the animation is complete, we go to the appropriate state, grounded or falling
        if (m_elapsedTime >= ANIMATIONTIME)
        {
            if (m_controller.isGrounded)
            {
                m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
            }
            else
            {
                m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
            }
        }
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
    }
}
