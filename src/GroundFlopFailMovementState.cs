using UnityEngine;

/// <summary>
/// Failure state for a flop that started on the ground; it ends when the trip clip completes
/// instead of on a timer.
/// </summary>
public class GroundFlopFailMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;
    
    private float m_initialSpeed;
    private float m_elapsedTime;
    
    /// <summary>
    /// The trip clip's length, passed as the easing duration.
    /// </summary>
    private float animationTime{ get; set; }
    
    private const float HOVERSPEED = 1400f * -1f;
    bool tripAnimComplete { get; set; }
        
    public GroundFlopFailMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
        tripAnimComplete = false;
    }
    
    public override string id
    {
        get
        {
            return "flopfailground";
        }
    }

    public override void Init()
    {
        FlopMovementState.successfulChainedFlops = 0;
        movementDirection = m_parent.moveDirection;
        m_initialSpeed = movementDirection.x;
        // The handler is removed in Exit; any completed clip sets the flag, not only TripOnly.
        pugAnimations.pugAnim.ClipCompleted += HandleTripClipComplete;
        pugAnimations.pugAnim.Play( "TripOnly" );
        animationTime = pugAnimations.pugAnim.GetLength( "TripOnly" );
    }
    
    void HandleTripClipComplete (string clipName)
    {
        tripAnimComplete = true;
    }

    public override void FrameUpdate()
    {        
        m_elapsedTime += Time.deltaTime;

        // horizontal velocity
        Vector3 curDir = movementDirection;
        // The target is half the start speed in reverse, e.g. 300 eases toward -150.
        curDir.x = Interpolate.EaseInOutExpo(m_initialSpeed, (m_initialSpeed/2f)* -1f, m_elapsedTime, animationTime);
        
        // Either we go forward with movement
        if( m_controller.isGrounded == true )
        {
            // Clear downward speed while grounded so gravity does not build up across frames.
            curDir.y =  0f;
        }
        
        // Or we go down
        curDir.y -=  m_parent.gravity * Time.deltaTime;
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
        if (m_controller.isGrounded)
        {

            // we landed on a slope
            if (m_parent.lastTileTouched.slope.y < 0f)
            {
                m_parent.ChangeMovementState(new SlidingMovementState(m_parent, m_controller));
                return;
            }
        }

        // when the animation is complete, we go to the appropriate state, grounded or falling
        if (tripAnimComplete)
        {
            if (m_controller.isGrounded)
            {
                m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
                pugAnimations.Play( "DefaultRun" );
            }
            else
            {
                m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
                pugAnimations.Play( "JumpFallLoop" );
            }
        }
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
        pugAnimations.pugAnim.ClipCompleted -= HandleTripClipComplete;
    }
}
