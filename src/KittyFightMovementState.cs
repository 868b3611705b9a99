using UnityEngine;

/// <summary>
/// Fighting the cat that jumped on the pug: the pug stops where it stands, face smashed, and never
/// leaves this state by itself; the run ends or a revive takes it out.
/// </summary>
public class KittyFightMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    public KittyFightMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "facesmash";
        }
    }

    public override void Init()
    {
        FlopMovementState.successfulChainedFlops = 0;
        movementDirection = Vector3.zero;
        pugAnimations.Play(PugAnimations.Clips.FaceSmash);
    }

    public override void FrameUpdate()
    {
        if (m_controller.isGrounded)
        {
            movementDirectionY = 0f;
        }
        movementDirectionY -= m_parent.gravity * Time.deltaTime;

        m_controller.Move(movementDirection * Time.deltaTime);
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
    }
}
