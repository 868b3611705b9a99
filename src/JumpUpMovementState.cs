/*
 * Runs the rising part of a jump at a constant upward speed; gravity is not applied here. Init
 * checks first for wings and goes straight to balloon flight if the pug has them. Otherwise it
 * sets the upward speed, doubled when jumping from a slide off a rising tile. Each frame the
 * controller moves, then the state checks for a flop, a winged jump, a move that did not rise, a
 * ceiling hit, or a climb of more than 196 units; any of these ends the jump.
 */
using UnityEngine;

internal class JumpUpMovementState : MovementState
{
    /// <summary>
    /// False unless the three-argument constructor set it.
    /// </summary>
    private bool m_jumpedFromSlide;
    private PugMovementController m_parent;
    private CharacterController m_controller;
    private Vector3 m_startPosition;

    /// <summary>
    /// Largest climb above the start point before the pug goes into free fall.
    /// </summary>
    private const float MAXHEIGHT = 196f;
    private const float MINHEIGHT = 0f;
    private const float HOVERSPEED = 1400f;

   
    public JumpUpMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }
    
    public JumpUpMovementState(PugMovementController parent, CharacterController controller, bool jumpingFromSlide)
    {
        m_parent = parent;
        m_controller = controller;
        m_jumpedFromSlide = jumpingFromSlide;
    }
    
    public override string id
    {
        get
        {
            return "jumpup";
        }
    }

    public override void Init()
    {
        m_startPosition = m_controller.transform.position;
        movementDirection = m_parent.moveDirection;



        // Automatically switch to balloon state if pug is equipped with balloon.
        if (m_parent.hasWings)
        {
            // The return skips setting the upward speed, because this state has already been left.
            m_parent.ChangeMovementState( new BalloonUpMovementState(m_parent, m_controller));
            return;
        }
        
        // Jump a bit higher from a downward slope.
        if (m_jumpedFromSlide)
        {
            if (m_parent.lastTileTouched.slope.y > 0f)
            {
                // A tile with a positive slope y doubles the launch speed to 2800.
                movementDirectionY = HOVERSPEED * 2.0f;
            }
            else
            {
                movementDirectionY = HOVERSPEED;
            }
        }
        else
        {
            movementDirectionY = HOVERSPEED;
        }
    }

    public override void FrameUpdate()
    {

        // set z to 0
        movementDirectionZ = - m_controller.transform.position.z;

        // get our current position.
        float initialY = m_controller.transform.position.y;


        // move with the controller
        m_controller.Move(movementDirection * Time.deltaTime);


        // Start flopping
        if( m_parent.input.flopDown )
        {
            m_parent.ChangeMovementState( new FlopMovementState(m_parent, m_controller));
            return;
        }
        
        
        // Allow for getting balloon in jump state
        if(m_parent.input.jumpDown && m_parent.hasWings )
        {
            m_parent.ChangeMovementState( new BalloonUpMovementState(m_parent, m_controller));
            return;
        }

        
        // done jumping
        if (m_controller.transform.position.y <= initialY)
        {
            movementDirectionY = 0f;
            m_parent.ChangeMovementState( new FreefallMovementState(m_parent, m_controller));
            return;
        }

        // we hit our head
        if ((m_controller.collisionFlags & CollisionFlags.Above) != 0 || m_controller.transform.position.y - m_startPosition.y > MAXHEIGHT )
        {
            
            m_parent.ChangeMovementState( new FreefallMovementState(m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        // The z correction is removed before the velocity goes to the next state.
        movementDirectionZ = 0;
        m_parent.moveDirection = movementDirection;
    }
}
