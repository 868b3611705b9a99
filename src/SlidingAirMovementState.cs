/*
 * Handles sliding while airborne. Each frame it applies gravity with a fall cap that grows with
 * horizontal speed, and moves the controller. It then checks, in this order, for a winged jump, a
 * flop and a landing. On landing it goes back to SlidingMovementState, reshaping velocity against
 * the slope when the last tile was touched very recently. After a blocked move it lowers the
 * stored speed to what was actually covered.
 */
using UnityEngine;

public class SlidingAirMovementState : MovementState
{
    private PugMovementController m_parent;
    private PugInput m_input;
    private CharacterController m_controller;

    private bool m_touchedGroundLastFrame;
    
        
    public SlidingAirMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }
    
    public override string id
    {
        get
        {
            return "slideair";
        }
    }

    public override void Init()
    {
        m_input = m_parent.input;
        movementDirection = m_parent.moveDirection;

    }

    private const float HOVERSPEED = 1400f * -1f;
    public override void FrameUpdate()
    {
        movementDirectionY -= m_parent.gravity * Time.deltaTime;
        // The cap is the lower of -1400 and -2.5 times the horizontal speed. For example, x = 800
        // allows a fall of -2000, while x = 400 still gives -1400.
        float maxSpeed = Mathf.Min(HOVERSPEED, -2.5f * movementDirection.x);
        if (movementDirection.y < maxSpeed)
        {
            movementDirectionY = maxSpeed;
        }


        // Position before the move, used below to measure how far the controller really went.
        float initialX = m_controller.transform.position.x;
        float initialY = m_controller.transform.position.y;
        
        m_controller.Move(movementDirection * Time.deltaTime);
        
        // jump
        if( m_input.jumpDown && !m_controller.isGrounded && m_parent.hasWings)
        {
            m_parent.ChangeMovementState( new BalloonUpMovementState(m_parent, m_controller));
            return;
        }
        
        
        // flop
        if( m_input.flopDown )
        {
            m_parent.ChangeMovementState( new FlopMovementState( m_parent, m_controller));
            return;
        }
        
        // land
        if( m_controller.isGrounded )
        {
            // Barely touch the ground, so give ourselves a good departing velocity
            if( Time.time - m_parent.lastTileTouchedTime < 0.1f )
            {
                // The velocity is scaled by the dot product of its direction with the tile slope.
                // For example, a dot of 0.5 halves each component, and a negative dot stops the
                // pug completely.
                float departingSpeed = Vector3.Dot( movementDirection.normalized, m_parent.lastTileTouched.slope );
                if( departingSpeed >= 0.0f )
                {
                    movementDirection *= departingSpeed;
                }
                else
                {
                    movementDirection = Vector3.zero;
                }
            }
            
            m_parent.ChangeMovementState(new SlidingMovementState( m_parent, m_controller));

            return;
        }
        
        // If the move covered less x than asked for, the stored speed becomes the distance covered
        // divided by deltaTime. For example, 4 units in 0.02 seconds gives 200. A deltaTime of
        // zero skips this to avoid dividing by zero.
        if(initialX + movementDirection.x * Time.deltaTime > m_controller.transform.position.x
        && Time.deltaTime != 0 )
        {
            movementDirectionX = (m_controller.transform.position.x - initialX) / Time.deltaTime;
        }
        
        // Only rising motion is trimmed this way, so a blocked fall keeps its downward speed.
        if( movementDirection.y > 0 )
        {
            if(initialY + movementDirection.y * Time.deltaTime > m_controller.transform.position.y
            && Time.deltaTime != 0 )
            {
                movementDirectionY = (m_controller.transform.position.y - initialY) / Time.deltaTime;
            }
        }
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
    }
}
