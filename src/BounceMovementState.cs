/*
 * Runs a bounce-back after a side hit: the pug starts moving backward at run speed along its own
 * facing and is pushed forward again by a steady acceleration while gravity pulls it down. Init
 * resets the shared flop chain count and works out that acceleration from the run speed.
 * FrameUpdate moves the controller each frame. Once horizontal speed is back to zero or forward,
 * it hands off to JumpUpMovementState if jump was pressed, and to RunMovementState otherwise. Exit
 * passes the final velocity to the parent.
 */
using UnityEngine;

public class BounceMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    private float m_gravity;
    private float m_acceleration;
        
    public BounceMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }
    
    public override string id
    {
        get
        {
            return "bounce";
        }
    }

    public override void Init()
    {

        // A bounce breaks any run of chained flops, so the shared counter starts over.
        FlopMovementState.successfulChainedFlops = 0;

        float magnitude = 128f;
        float time = 3f;
        // The start velocity is backward at full run speed, turned from the controller's local
        // space into world space.
        movementDirection = m_controller.transform.TransformDirection(new Vector3(-SettingsService.Instance.pugSettings.runSpeed, 0f, 0f));
        m_gravity = SettingsService.Instance.pugSettings.gravity;
        // With these constants the acceleration is runSpeed² / 768, so reaching zero from
        // -runSpeed takes 768 / runSpeed seconds. For example, a run speed of 768 gives an
        // acceleration of 768 and a bounce of one second.
        m_acceleration = SettingsService.Instance.pugSettings.runSpeed * SettingsService.Instance.pugSettings.runSpeed / 2f / time / magnitude;
    }

    public override void FrameUpdate()
    {
        Vector3 curDir = movementDirection;

        if( m_controller.isGrounded == true )
        {
            // Vertical speed is zeroed while grounded, so gravity does not build up as a downward
            // speed while the pug stays on the floor.
            curDir.y = 0f;
            movementDirection = curDir;
        }

        // The z term subtracts the current z offset, which pulls the controller back toward the z
        // = 0 plane.
        curDir += new Vector3(m_acceleration * Time.deltaTime, -m_gravity * Time.deltaTime, -m_controller.transform.position.z);
        movementDirection = curDir;

        m_controller.Move(movementDirection * Time.deltaTime);

        if (m_parent.input.jumpDown)
        {
            // Jump is only taken once the backward motion has ended, which gives it priority over
            // the run handoff below.
            if (movementDirection.x >= 0 )
            {
                m_parent.ChangeMovementState(new JumpUpMovementState(m_parent, m_controller));
                return;
            }
        }

        if ( movementDirection.x >= 0)
        {
            m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        // The next state reads this in its Init.
        m_parent.moveDirection = movementDirection;
    }
}
