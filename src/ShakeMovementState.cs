/*
 * Holds the pug in place, with no Move call, while it shakes off leaves. A looping shake sound
 * restarts whenever it is not playing. The state ends after three mouse clicks or 0.533 seconds,
 * whichever comes first, and then goes to RunMovementState. Exit stops the sound and plays the
 * leaves burst.
 */
using UnityEngine;
using QuameVio.Audio;


public class ShakeMovementState : MovementState
{
    private PugMovementController m_parent;
    private CharacterController m_controller;

    private int m_taps;
    private const int REQUIREDTAPS = 3;
    private const float ANIMATIONTIME = 0.5333334f;
    private float m_elapsedTime;
    private float m_startSpeed;

    private ManagedAudioSource m_shakeSfx;
        
    public ShakeMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;

        // Shake, ShakeEnd and DefaultRun are queued when the state is constructed.
        pugAnimations.Play( "Shake" );
        pugAnimations.Queue( "ShakeEnd" );
        pugAnimations.Queue( "DefaultRun" );
    }
    
    public override string id
    {
        get
        {
            return "shake";
        }
    }
        
    public override void Init()
    {
        movementDirection = m_parent.moveDirection;
        FlopMovementState.successfulChainedFlops = 0;
    }

    public override void FrameUpdate()
    {
        // Covers the first frame and a loop that has stopped for any reason.
        if( m_shakeSfx == null || m_shakeSfx.isPlaying == false )
        {
            m_shakeSfx = ServiceLocator.Get.GetService<AudioService>().PlaySoundLoop(AudioSingletonEnum.PUG_SHAKE);
        }

        // Reads the mouse directly rather than the parent's input.
        if (Input.GetMouseButtonDown(0))
        {
            m_taps++;
        }

        if (m_taps >= REQUIREDTAPS || m_elapsedTime >= ANIMATIONTIME )
        {
            m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
            return;
        }

        // Time is added after the check, so the first frame always sees zero elapsed time.
        m_elapsedTime += Time.deltaTime;
    }
        
    public override void Exit()
    {
        if( m_shakeSfx != null )
        {
            m_shakeSfx.Stop();
        }
        
        pug.leavesBurst.Play();
        m_parent.moveDirection = movementDirection;
    }
}
