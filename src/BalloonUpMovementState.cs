using UnityEngine;

/// <summary>
/// Floating up under the balloon that the wings give: the pug rises at a steady speed while it
/// runs on, for up to a second (a further jump starts the second again), then falls; the balloon
/// pops as it starts falling. A flop dives out of it.
/// </summary>
public class BalloonUpMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    private const float RISESPEED = 400f;
    private const float RISETIME = 1f;
    private float m_elapsedTime;

    public BalloonUpMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "balloonup";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
        movementDirectionY = RISESPEED;
    }

    public override void FrameUpdate()
    {
        m_elapsedTime += Time.deltaTime;

        movementDirectionX = Mathf.MoveTowards(movementDirection.x, SettingsService.Instance.pugSettings.runSpeed, SettingsService.Instance.pugSettings.acceleration * Time.deltaTime);
        movementDirectionZ = -m_controller.transform.position.z;

        m_controller.Move(movementDirection * Time.deltaTime);

        if (m_parent.input.flopDown)
        {
            m_parent.ChangeMovementState(new FlopMovementState(m_parent, m_controller));
            return;
        }

        if (m_parent.input.jumpDown && m_parent.hasWings)
        {
            m_elapsedTime = 0f;
        }

        // Still rising as it hands over, so the fall starts as the balloon's ending.
        if (m_elapsedTime >= RISETIME || (m_controller.collisionFlags & CollisionFlags.Above) != 0)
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
