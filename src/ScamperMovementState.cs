using UnityEngine;

/// <summary>
/// A scamper after a tap: the pug dashes along the ground at half as fast again as its run speed
/// for half a second, then runs (and slows back to its run speed). Jump and flop work as when
/// running.
/// </summary>
public class ScamperMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    private const float SPEEDFACTOR = 1.5f;
    private const float SCAMPERTIME = 0.5f;
    private float m_elapsedTime;

    public ScamperMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "scamper";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
        movementDirectionX = Mathf.Max(movementDirection.x, SettingsService.Instance.pugSettings.runSpeed * SPEEDFACTOR);
    }

    public override void FrameUpdate()
    {
        m_elapsedTime += Time.deltaTime;

        Vector3 curDir = movementDirection;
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

        if (!m_controller.isGrounded)
        {
            m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
            return;
        }

        if (m_elapsedTime >= SCAMPERTIME)
        {
            m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        movementDirectionZ = 0;
        m_parent.moveDirection = movementDirection;
    }
}
