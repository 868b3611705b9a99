/*
 * Drives a flop: the pug drops at a set downward speed while its horizontal speed fades. With
 * wings, jump switches to balloon flight. Landing on a flat or upward tile counts as a failed
 * flop: the ground variant is used if the flop started from the ground, the air variant if not.
 * Landing on a downward slope counts as a successful chained flop, adds forward speed and switches
 * to sliding.
 */
using UnityEngine;

public class FlopMovementState : MovementState
{
    /// <summary>
    /// This count is shared by every state. Bounce, Bush, FlopFail, GroundFlopFail and Shake reset
    /// it to zero, and a slope landing here adds one.
    /// </summary>
    static int m_successfulChainedFlops = 0;
    public static int successfulChainedFlops
    {
        get
        {
            return m_successfulChainedFlops;
        }
        set
        {
            m_successfulChainedFlops = value;
        }
    }
    
    
    private PugMovementController m_parent;
    private CharacterController m_controller;

    /// <summary>
    /// Set only through the three-argument constructor. It chooses which fail state a flat landing
    /// uses.
    /// </summary>
    private bool m_fromGround = false;
    
    
    public FlopMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public FlopMovementState( PugMovementController parent, CharacterController controller, bool fromGround)
    {
        m_parent = parent;
        m_controller = controller;
        m_fromGround = fromGround;
    }
    
    public override string id
    {
        get
        {
            return "flop";
        }
    }

    public override void Init()
    {
        Vector3 curDir = m_parent.moveDirection;
        // Entry vertical speed is the negative of run speed; gravity adds to it every frame.
        curDir.y = -SettingsService.Instance.pugSettings.runSpeed;
        movementDirection = curDir;
        pugAnimations.Play( "MidFlop" );
    }

    public override void FrameUpdate()
    {
        Vector3 curDir = movementDirection;
        
        // Horizontal speed falls toward zero by 64 units per second, so a speed of 128 is gone
        // after two seconds.
        curDir.x = Mathf.MoveTowards(curDir.x, 0, 64f * Time.deltaTime);
        curDir.y -= m_parent.gravity * Time.deltaTime;

        movementDirection = curDir;

        m_controller.Move(movementDirection * Time.deltaTime);

        if(m_parent.input.jumpDown && m_parent.hasWings)
        {
            m_parent.ChangeMovementState(new BalloonUpMovementState(m_parent, m_controller));
            return;
        }

        if (m_controller.isGrounded)
        {
            // Slope y of zero or more, meaning flat or rising ground, counts as a failed flop.
            if( m_parent.lastTileTouched.slope.y >= 0f )
            {
                if(m_fromGround)
                {
                    m_parent.ChangeMovementState( new GroundFlopFailMovementState( m_parent, m_controller));
                }
                else
                {
                    m_parent.ChangeMovementState( new FlopFailMovementState( m_parent, m_controller));
                }
                return;
            }

            // adding some x momentum to it
            successfulChainedFlops++;
            curDir = movementDirection;
            // The bonus is a quarter of run speed. It goes into movementDirection, which Exit
            // copies to the parent.
            curDir.x += (0.25f * SettingsService.Instance.pugSettings.runSpeed);
            movementDirection = curDir;

            m_parent.ChangeMovementState( new SlidingMovementState( m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
    }
}
