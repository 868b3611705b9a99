/*
 * Handles air time after a jump or fall. Each frame it speeds up toward run speed, applies gravity
 * with a cap, and moves the controller. It then checks, in this order: whether this instance has
 * already been left, grounding, a side hit that starts a bounce, flop input, a winged jump, the
 * moment the apex is passed, and ground coming into range. The last two restart the state so that
 * Init runs again. The id changes with the situation, so callers see a balloon ending, a fall
 * ending near the ground, or a plain fall.
 */
using UnityEngine;

public class FreefallMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;
    private float m_gravity;
    private bool m_playedDownAnimation;
    /// <summary>
    /// Cap on falling speed: y never goes below -1400.
    /// </summary>
    private const float HOVERSPEED = 1400f * -1f;
    private bool m_nearGround;
    /// <summary>
    /// Set by Exit. It stops this instance from making further transitions once it has been left
    /// during the current frame.
    /// </summary>
    private bool m_takenOutOfMovementState;

    public FreefallMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
        m_takenOutOfMovementState = false;
    }

    public override string id
    {
        get
        {
            // Any non-negative vertical speed reports "balloonending", even when ground is near.
            if (movementDirectionY >= 0)
            {
                return "balloonending";
            }

            if (m_nearGround)
            {
                return "freefallending";
            }
                            
            return "freefall";
        }
    }
    

    public override void Init()
    {
        m_gravity = m_parent.gravity;
        movementDirection = m_parent.moveDirection;

        RaycastHit hit;
        // Ground counts as near when a ray cast 200 units straight down hits a TerrainTile. This
        // is only checked when the state starts.
        if (Physics.Raycast(m_controller.transform.position, Vector3.down, out hit, 200) && hit.collider.GetComponent<TerrainTile>() != null && !m_nearGround)
        {
            m_nearGround = true;
        }
    }

    public override void FrameUpdate()
    {
        // Speeds up only when slower than run speed and never above it. A faster entry speed is
        // kept.
        if (movementDirection.x < SettingsService.Instance.pugSettings.runSpeed)
        {
            movementDirectionX = Mathf.MoveTowards(movementDirection.x, SettingsService.Instance.pugSettings.runSpeed, SettingsService.Instance.pugSettings.acceleration * Time.deltaTime);
        }

        bool isBeforeApex = (movementDirection.y >= 0)?true:false;

        // Hitting a ceiling while rising sets y slightly negative, so the pug starts to fall from
        // there.
        if ((m_controller.collisionFlags & CollisionFlags.Above) != 0)
        {
            if (movementDirection.y >= 0)
            {
                movementDirectionY = -.01f;
            }
        }

        movementDirectionY -= m_gravity * Time.deltaTime;
        if (movementDirection.y < HOVERSPEED)
        {
            movementDirectionY = HOVERSPEED;
        }

        // The z offset is subtracted from the displacement directly rather than as a velocity, so
        // the controller goes back to z = 0 in this same move.
        m_controller.Move(movementDirection * Time.deltaTime - m_controller.transform.position.z * Vector3.forward);

        // Move can trigger collisions that change state. After that, this instance stops making
        // decisions.
        if (m_takenOutOfMovementState || m_parent.currentMovementState.id == "facesmash")
        {
            return;
        }

        if ((m_controller.isGrounded))
        {
            if( movementDirection.y <= 0f)
            {
                m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
                return;
            }
        }

        // A bounce needs all of these: the pug is airborne, more than 0.3 seconds have passed
        // since it last touched ground, it hit something at the side, the last tile was flat, and
        // that tile sits less than 140 units below the pug.
        if ( m_controller.isGrounded == false
        && Time.time - m_parent.timeLastTouchedGround > 0.3f
        && ((m_controller.collisionFlags & CollisionFlags.Sides) != 0))
        {
            if (m_parent.lastTileTouched.slope.y == 0f )
            {
                if ( m_parent.lastTileTouched.transform.position.y > m_controller.transform.position.y - 140f)
                {
                    m_parent.ChangeMovementState(new BounceMovementState(m_parent, m_controller));
                    return;
                }
            }
        }

        // flop
        if (m_parent.input.flopDown)
        {
            m_parent.ChangeMovementState( new FlopMovementState(m_parent, m_controller));
            return;
        }

        // jump
        if(m_parent.input.jumpDown && m_parent.hasWings )
        {
            m_parent.ChangeMovementState( new BalloonUpMovementState(m_parent, m_controller));
            return;
        }

        // Passing the apex starts a new instance. Its Init redoes the raycast, so the id can
        // become "freefallending".
        if (isBeforeApex)
        {
            if (movementDirection.y < 0)
            {
                m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
                return;
            }
        }


        RaycastHit hit;
        // Ground came into range while this instance still had m_nearGround false, so it restarts
        // to pick up the near-ground id.
        if (Physics.Raycast(m_controller.transform.position, Vector3.down, out hit, 200) && hit.collider.GetComponent<TerrainTile>() != null && !m_nearGround)
        {
            m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
            return;
        }
    }

    public override void Exit()
    {
        m_parent.moveDirection = movementDirection;
        m_takenOutOfMovementState = true;
    }
}
