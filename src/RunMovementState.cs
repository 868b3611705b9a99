using UnityEngine;

/// <summary>
/// Running on the ground: speed goes to the run speed at the settings' acceleration (up after a
/// hold-up, down after a slide or boost). Jump, flop or a tap leave it; so does running off an edge.
/// </summary>
public class RunMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    public RunMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "run";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
    }

    public override void FrameUpdate()
    {
        Vector3 curDir = movementDirection;
        curDir.x = Mathf.MoveTowards(curDir.x, SettingsService.Instance.pugSettings.runSpeed, SettingsService.Instance.pugSettings.acceleration * Time.deltaTime);

        // Held down by gravity each frame, so the controller keeps finding the ground.
        if (m_controller.isGrounded)
        {
            curDir.y = 0f;
        }
        curDir.y -= m_parent.gravity * Time.deltaTime;
        curDir.z = -m_controller.transform.position.z;
        movementDirection = curDir;

        m_controller.Move(movementDirection * Time.deltaTime);

        if (m_parent.input.jumpDown)
        {
            m_parent.ChangeMovementState(new JumpUpMovementState(m_parent, m_controller));
            return;
        }

        if (m_parent.input.flopDown)
        {
            m_parent.ChangeMovementState(new FlopFromGroundMovementState(m_parent, m_controller));
            return;
        }

        if (m_parent.input.scamperDown)
        {
            m_parent.ChangeMovementState(new ScamperMovementState(m_parent, m_controller));
            return;
        }

        if (!m_controller.isGrounded)
        {
            m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        movementDirectionZ = 0;
        m_parent.moveDirection = movementDirection;
    }
}
