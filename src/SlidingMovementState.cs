using UnityEngine;

/// <summary>
/// Sliding on the belly after a flop onto a downhill tile: downhill the slide gathers speed at
/// the settings' acceleration times slidingAccelerationModifier, elsewhere it loses speed at that
/// rate and becomes a run once down to run speed. A jump leaves it with the slide's launch; leaving
/// the ground, it slides through the air.
/// </summary>
public class SlidingMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    public SlidingMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "slide";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
    }

    public override void FrameUpdate()
    {
        PugSettings settings = SettingsService.Instance.pugSettings;
        float slideAcceleration = settings.acceleration * settings.slidingAccelerationModifier * Time.deltaTime;
        bool downhill = m_parent.lastTileTouched.slope.y < 0f;

        Vector3 curDir = movementDirection;
        if (downhill)
        {
            curDir.x += slideAcceleration;
        }
        else
        {
            curDir.x = Mathf.MoveTowards(curDir.x, settings.runSpeed, slideAcceleration);
        }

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
            m_parent.ChangeMovementState(new JumpUpMovementState(m_parent, m_controller, true));
            return;
        }

        if (!m_controller.isGrounded)
        {
            m_parent.ChangeMovementState(new SlidingAirMovementState(m_parent, m_controller));
            return;
        }

        if (!downhill && movementDirection.x <= settings.runSpeed)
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
