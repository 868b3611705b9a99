/*
 * A tire that sleeps until its start position comes within the camera's right edge, then rolls at
 * 750 units per second to the left, or to the right when reverseRollDirection is set. The first
 * pug contact, by trigger or collision, decides the outcome once: an invincible pug knocks the
 * tire away, a pug below its center of mass trips, and otherwise the pug rides it.
 */
using UnityEngine;

public class TireBaddie : Baddie
{
    public bool reverseRollDirection;

    private bool m_hitPug = false;
    private GameObject m_childTire;
    private Vector3 m_startPosition;
    private bool m_isActive;
    private bool m_init;

    public override void Init()
    {
        m_startPosition = transform.position;
        GetComponent<Rigidbody>().Sleep();
        m_init = true;

        //If we're already on screen, let update take care of it
        //Otherwise, we'll wait until update to activate.
        Update();
    }

    public void PugHit(Pug pug)
    {
        if (m_hitPug)
            return;
        
        m_hitPug = true;
		
        gameObject.layer = 8;

        if (pug.isInvincible)
        {
            Vector3 directionToPug = GetComponent<Rigidbody>().worldCenterOfMass - pug.transform.position;
            // Knocks the tire away from the pug at 1024 units/s plus 512 upward; a tire straight
            // to the pug's right gets (1024, 512, 0).
            GetComponent<Rigidbody>().velocity = 1024f * directionToPug.normalized + new Vector3(0f, 512f, 0f);
        }
        else if (pug.transform.position.y < GetComponent<Rigidbody>().worldCenterOfMass.y)
        {
            Debug.Log("[" + Time.time + GetType() + "] Trip Pug");
            pug.Trip();
        }
        else
        {
            Debug.Log("[" + Time.time + GetType() + "] Pug Ride");
            pug.RunOnTire(GetComponent<Rigidbody>());
            if (reverseRollDirection)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(750f, 0f, 0f);
            }
            else
            {
                GetComponent<Rigidbody>().velocity = new Vector3(-750f, 0f, 0f);
            }
        }
    }

    void OnTriggerEnter(Collider info)
    {
        Pug pug = info.GetComponent<Pug>();

        if (pug != null)
        {
            PugHit(pug);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Pug pug = collision.collider.GetComponent<Pug>();

        if (pug != null)
        {
            PugHit(pug);
        }
    }

    void Update()
    {
        // m_init keeps Update from activating before Init has recorded the start position;
        // m_isActive makes activation happen only once.
        if (m_init && !m_isActive && (m_startPosition.x < PugCamera.rightEdge))
        {
            transform.position = m_startPosition;
            GetComponent<Rigidbody>().WakeUp();
            if (reverseRollDirection)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(750f, 0f, 0f);
                // The spin sign matches the roll direction: negative z when rolling right,
                // positive when rolling left.
                GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, -360f);
            }
            else
            {
                GetComponent<Rigidbody>().velocity = new Vector3(-750f, 0f, 0f);
                GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 360f);
            }
            m_isActive = true;
        }
    }
}
