/*
 * Plays the pug tripping into a bush: horizontal speed eases from its entry value to the reverse
 * of that value while gravity builds up. After one second it moves on to ShakeMovementState. The
 * trip and leaves animations start in the constructor rather than in Init.
 */
using UnityEngine;

public class BushMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;
    
    /// <summary>
    /// Length of the easing. The handoff at one second comes after it, so the pug keeps the
    /// reversed speed for about a third of a second.
    /// </summary>
    private const float ANIMATIONTIME = 0.6666667f;
    private float m_elapsedTime;
    private float m_startSpeed;
        
    public BushMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;

        // This depends on the static MovementState.pug having been set before the state is
        // constructed.
        pugAnimations.Play( "TripOnly" );
        pug.leavesSprite.Hide( false );
        pug.leavesSprite.PlayAnim(0);
    }
    
    public override string id
    {
        get
        {
            return "bush";
        }
    }

    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
        m_startSpeed = movementDirection.x;
        FlopMovementState.successfulChainedFlops = 0;
    }

    public override void FrameUpdate()
    {        
        m_elapsedTime += Time.deltaTime;
        Vector3 curDir = movementDirection;
        // For example, an entry speed of 600 eases to -600 over 0.667 seconds, so the pug is
        // thrown back.
        curDir.x = Interpolate.EaseInOutExpo(m_startSpeed, m_startSpeed*-1f, m_elapsedTime, ANIMATIONTIME);
        // Nothing here resets y on landing, so downward speed keeps growing; Move's collision
        // still stops the body.
        curDir.y -= m_parent.gravity * Time.deltaTime;

        movementDirection = curDir;

        m_controller.Move(movementDirection * Time.deltaTime);

        if (m_elapsedTime >= 1f)
        {
            // The shake state takes the velocity through the parent once Exit has run.
            m_parent.ChangeMovementState(new ShakeMovementState(m_parent, m_controller));
            return;
        }
    }
        
    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
    }
}
