/*
 * An eraser that circles a parent transform: it grows outward to its orbit radius, holds that
 * orbit until told to attack, flies to a baddie, then grows back out or, once EndAttack has been
 * called, shrinks back in. The owner calls Init once and then FrameUpdate every frame, which
 * dispatches on m_state through SPAWN, READY, ATTACK and DESPAWN. The orbit angle comes from
 * Time.time rather than from accumulated time, so erasers with different offsets stay spread
 * around the circle in step. Listeners learn of each finished or aborted attack through
 * BaddieErasedEvent.
 */
using UnityEngine;

public class AttackEraser : MonoBehaviour
{
    public ParticleSystemSystem eraseParticlesPrefab;

    public float rotationsPerSecond;
    public float rotationRadius;
    public float spawnTime;
    public float attackTime;

    /// <summary>
    /// Seconds per full orbit, 1 / rotationsPerSecond; 0.5 rotations per second gives 2.
    /// </summary>
    private float m_rotationPeriod;
    /// <summary>
    /// Fraction of a turn added to the orbit phase; 0.25 places this eraser a quarter circle ahead
    /// of one with 0.
    /// </summary>
    private float m_rotationOffset;
    private Transform m_parent;

    private Vector3 m_attackStartPosition;
    private Vector3 m_originalScale;

    private Transform m_targetTransform;
    private Baddie m_targetBaddie;

    private float m_elapsedTime = 0f;
    private const float m_jumpHeight = 225f;

    public event System.Action<Baddie, AttackEraser> BaddieErasedEvent;

    private State m_state;
    /// <summary>
    /// Set by EndAttack; decides whether a finished attack leads to DESPAWN instead of SPAWN.
    /// </summary>
    private bool m_endingAttack;
    
    public bool readyToAttack
    {
        get
        {
            return (m_state == State.READY);
        }
    }

    private enum State
    {
        SPAWN, READY, ATTACK, DESPAWN
    }

    public void Init(Transform parent, float offset)
    {
    	m_originalScale = transform.localScale;
    	m_elapsedTime = 0f;
    	
        m_rotationOffset = offset;
        m_parent = parent;
        m_state = State.SPAWN;

        // Both checks only log; Init still completes and the state stays SPAWN.
        if (spawnTime <= 0f)
        {
            Debug.LogError("[" + Time.time + GetType() + "] spawnTime is " + spawnTime + ". It needs to be greater than zero.");
        }

        if (rotationsPerSecond > 0f)
        {
            m_rotationPeriod = 1f / rotationsPerSecond;
        }
        else
        {
            Debug.LogError("[" + Time.time + GetType() + "] rotationsPerSecond is " + rotationsPerSecond + ". It needs to be greater than zero.");
        }
    }

    public void FrameUpdate()
    {
        switch (m_state)
        {
        case State.SPAWN:
            ContinueSpawning();
            break;
        case State.READY:
            ContinueReady();
            break;
        case State.ATTACK:
            ContinueAttack();
            break;
        case State.DESPAWN:
        	ContinueDespawn();
        	break;
        }
    }

    public void AttackBaddie(Baddie targetBaddie)
    {
        m_targetBaddie = targetBaddie;
        if (null != m_targetBaddie.erasePoint)
        {
            m_targetTransform = m_targetBaddie.erasePoint;
        }
        else
        {
            m_targetTransform = m_targetBaddie.transform;
        }
        // The flight lerps from this fixed snapshot to the target's live position, so the end
        // point follows a moving baddie.
        m_attackStartPosition = transform.position;
        m_state = State.ATTACK;
        m_elapsedTime = 0f;

        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.ERASER_THROW);
    }

	public void EndAttack()
	{
		m_endingAttack = true;

		// Mid-attack, only the flag is set, and ContinueAttack switches to DESPAWN when the flight
		// ends or the target disappears; in any other state the eraser despawns at once.
		if (m_state != State.ATTACK)
		{
			m_state = State.DESPAWN;
		}
	}

    void ContinueDespawn()
    {
    	// Radius shrinks linearly from rotationRadius at elapsed 0 to zero at elapsed attackTime,
    	// the reverse of the spawn growth but timed by attackTime.
    	float distanceFromParent = rotationRadius * (attackTime - m_elapsedTime) / attackTime;
            float radiansToRotate = -((((Time.time / m_rotationPeriod) % 1f) + m_rotationOffset) * 2f * Mathf.PI);
			
			Vector3 toPosition = m_parent.position;
			
            toPosition.x =  m_parent.position.x + (distanceFromParent * Mathf.Cos(radiansToRotate));
            toPosition.y =  m_parent.position.y + (distanceFromParent * Mathf.Sin(radiansToRotate));
            
            transform.position = toPosition;
            
            m_elapsedTime += Time.deltaTime;
    }

    void ContinueSpawning()
    {
        // Radius grows linearly to rotationRadius over spawnTime; with spawnTime 1 and 0.5 s
        // elapsed the eraser sits at half radius.
        float distanceFromParent = rotationRadius * m_elapsedTime / spawnTime;
        // Phase is the fraction of the current orbit plus the offset, turned into radians and
        // negated so the angle decreases over time. With a 2 s period, Time.time 3 and offset
        // 0.25: 1.5 % 1 = 0.5, plus 0.25 is 0.75, giving -1.5π, where cos is 0 and sin is 1, so
        // the eraser sits straight above the parent.
        float radiansToRotate = -((((Time.time / m_rotationPeriod) % 1f) + m_rotationOffset) * 2f * Mathf.PI);

        Vector3 toPosition = m_parent.position;

        toPosition.x =  m_parent.position.x + (distanceFromParent * Mathf.Cos(radiansToRotate));
        toPosition.y =  m_parent.position.y + (distanceFromParent * Mathf.Sin(radiansToRotate));

        transform.position = toPosition;

        m_elapsedTime += Time.deltaTime;

        // Any time past spawnTime is discarded when the timer resets for READY.
        if (m_elapsedTime >= spawnTime)
        {
            m_elapsedTime = 0f;
            m_state = State.READY;
        }
    }

    void ContinueReady()
    {
        // Same phase formula as spawning, at full radius, so entering READY causes no jump in
        // position.
        float radiansToRotate = -((((Time.time / m_rotationPeriod) % 1f) + m_rotationOffset) * 2f * Mathf.PI);

        Vector3 toPosition = m_parent.position;

        toPosition.x =  m_parent.position.x + (rotationRadius * Mathf.Cos(radiansToRotate));
        toPosition.y =  m_parent.position.y + (rotationRadius * Mathf.Sin(radiansToRotate));

        transform.position = toPosition;
    }

    void ContinueAttack()
    {
        // Unity's overloaded == is also true once the baddie has been destroyed, so a target
        // killed mid-flight ends the attack here without particles or landing sounds, while the
        // event is still raised.
        if (m_targetBaddie == null)
        {
            if (m_endingAttack)
            {
				m_state = State.DESPAWN;
            }
            else
            {
				m_state = State.SPAWN;
            }

            m_elapsedTime = 0f;

            if (BaddieErasedEvent != null)
            {
                BaddieErasedEvent(m_targetBaddie, this);
            }
			
			transform.localScale = m_originalScale;
            return;
        }

        // Depth is pinned to the parent's z rather than lerped.
        float attackZ = m_parent.position.z;

        // Clamped so the last frame, where elapsed may exceed attackTime, does not overshoot the
        // target.
        float attackRatio = Mathf.Clamp(m_elapsedTime / attackTime, 0f, 1f);

        Vector3 toPosition = Vector3.Lerp(m_attackStartPosition, m_targetTransform.position, attackRatio);
        toPosition.z = attackZ;

        transform.position = toPosition;
		
		// Scale swells with progress; with attackTime 0.5 and 0.25 s elapsed, ratio 0.5 puts the
		// eraser halfway at 1.5 times its original size, reaching 2 times on arrival.
		transform.localScale = (1f + attackRatio) * m_originalScale;

        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime >= attackTime)
        {
			transform.localScale = m_originalScale;

            // Particles spawn 15 units toward negative z from the target and are parented to the
            // eraser, so they follow it afterwards.
            ParticleSystemSystem newPS = (ParticleSystemSystem) Instantiate(eraseParticlesPrefab, m_targetTransform.position + new Vector3(0f, 0f, -15f), Quaternion.identity);
            newPS.Play();
            newPS.transform.parent = transform;

            ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PENCIL_SCRIBBLE);
            ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.ERASER_LAND);

            if (m_endingAttack)
            {
                m_state = State.DESPAWN;
            }
            else
            {
                m_state = State.SPAWN;
            }

            // Timer and state are reset before the event fires, so handlers already see the eraser
            // back in SPAWN or DESPAWN.
            m_elapsedTime = 0f;

            if (BaddieErasedEvent != null)
            {
                BaddieErasedEvent(m_targetBaddie, this);
            }
        }
    }

    public void Exit()
    {
        Destroy(gameObject);
    }
}
