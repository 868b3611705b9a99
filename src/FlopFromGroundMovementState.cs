/*
 * Launches a flop from the ground. Init keeps the parent's velocity but sets an upward speed of
 * 1400. The single FrameUpdate moves the controller once and then hands off straight away to
 * FlopMovementState, marked as coming from the ground, so a flat landing leads to
 * GroundFlopFailMovementState rather than FlopFailMovementState.
 */
using UnityEngine;

internal class FlopFromGroundMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;
    
    private const float MAXHEIGHT = 196f;
    private const float MINHEIGHT = 0f;
    private const float HOVERSPEED = 1400f;
            
    public FlopFromGroundMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }
    
    public override string id
    {
        get
        {
            // This returns the same id string as JumpUpMovementState, so any check on id sees this
            // state as a jump.
            return "jumpup";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
        movementDirectionY = HOVERSPEED;
    }

    public override void FrameUpdate()
    {

        // set z to 0
        movementDirectionZ = - m_controller.transform.position.z;


        // move with the controller
        m_controller.Move(movementDirection * Time.deltaTime);

        // Passing true is what routes a flat landing to the ground version of the fail state.
        m_parent.ChangeMovementState(new FlopMovementState(m_parent, m_controller, true));
        return;
    }

    public override void Exit()
    {
        // The z correction is removed before the velocity goes to the next state, so that state
        // does not inherit it.
        movementDirectionZ = 0;
        m_parent.moveDirection = movementDirection;
    }
}
