/*
 * A short-lived sprite that plays a buddy animation, then a particle burst, then flies with an
 * ease-out from where it was placed to a destination and destroys itself. After Init, Update walks
 * through the three phases in order: animating, waiting on particles, moving. TimeUntilDeath adds
 * up the phase lengths so a caller can time follow-up work to match.
 */
using UnityEngine;

public class BuddyFlyToObject : MonoBehaviour 
{
    public PackedSprite m_packedSprite;
    public ParticleSystem m_particleEffect;

    private float m_flyDuration;
    private Vector3 m_startLoc;
    private Vector3 m_destination;
    private string m_type;

    private bool m_isMoving;
    private bool m_isAnimating;
    private bool m_isInited;

    private float m_timer;


	void Start () 
    {
	    
	}

    void Update()
    {
        // Nothing runs until Init has captured the start position and destination.
        if(!m_isInited)
        {
            return;
        }

        if(m_isMoving)
        {
            m_timer += Time.deltaTime;
            
            // The eased fraction goes from 0 toward 1 over m_flyDuration, and Lerp turns it into a
            // point between the start and the destination.
            float percent = EZAnimation.cubicOut(m_timer, 0.0f, 1.0f, m_flyDuration);
            Vector3 newPosition = Vector3.Lerp(m_startLoc, m_destination, percent);

            gameObject.transform.position = newPosition;

            // Destruction happens on the first frame after the timer passes the duration.
            if(m_timer > m_flyDuration)
            {
                Destroy(gameObject);
            }
        }
        else if(m_isAnimating)
        {
            // The particles start only once the sprite animation has finished.
            if(!m_packedSprite.IsAnimating())
            {
                m_particleEffect.Play();
                m_isAnimating = false;
            }
        }
        else
        {
            // This branch is reached after the particles have been started. The flight begins once
            // they stop playing.
            if(!m_particleEffect.isPlaying)
            {
                StartMoving();
            }
        }
	}

    public void Init(string type, Vector3 destination, float flyDuration)
    {
        m_type = type;
        m_destination = destination;
        m_startLoc = gameObject.transform.position;
        m_flyDuration = flyDuration;

        // "FloatBalloon" maps to the "Balloon" animation, and any type not listed falls back to
        // "Magnet".
        switch(m_type)
        {
            case "Boy":
                m_packedSprite.PlayAnim("Boy");
                break;
            case "CoinBag":
                m_packedSprite.PlayAnim("CoinBag");
                break;
            case "Eraser":
                m_packedSprite.PlayAnim("Eraser");
                break;
            case "FloatBalloon":
                m_packedSprite.PlayAnim("Balloon");
                break;
            default:
                m_packedSprite.PlayAnim("Magnet");
                break;
        }

        m_isAnimating = true;
        m_isMoving = false;
        m_isInited = true;
    }

    public float TimeUntilDeath()
    {
        // The sprite term uses the length of the first animation in the list, whichever one Init
        // played.
        return m_flyDuration + m_packedSprite.animations[0].GetLength() + m_particleEffect.duration;
    }

    void StartMoving()
    {
        m_timer = 0.0f;
        m_isMoving = true;
    }
}
