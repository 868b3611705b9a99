/*
 * Crate that breaks at most once, on collision with a pug approaching from the left and not too
 * far above it; breaking bounces a non-invincible pug and leaves the object inert.
 */
using UnityEngine;

public class CrateBaddie : Baddie
{
    public ParticleSystemSystem brokenParticles;
    public Renderer rendererToHideOnHit;
    private bool m_hasBroken = false;

    public void Break(Pug pug)
    {
        if (!m_hasBroken)
        {
            // The pug's center must be no more than 128 units above the crate's and strictly to
            // its left; e.g. a crate at (500, 0) breaks for a pug at (400, 100) but not for one at
            // (400, 200).
            if(transform.position.y + 128f >= pug.transform.position.y)
            {
                if(transform.position.x > pug.transform.position.x)
                {
            		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_CRATE_COLLIDE);
                	ServiceLocator.Get.GetService<PugRunAchievementService>().PugBreakCrate();
                    
	                if (!pug.isInvincible)
	                {
	                    pug.Bounce();
	                }
	
	                if (brokenParticles != null)
	                {
	                    brokenParticles.Play();
	                }
	
	                Destroy(GetComponent<Rigidbody>());
	                GetComponent<Collider>().enabled = false;
	                rendererToHideOnHit.enabled = false;
	
	                m_hasBroken = true;
                }
            }
        }
    }

    void OnCollisionEnter(Collision info)
    {
        Pug pug = info.gameObject.GetComponent<Pug>();

        if (pug != null)
        {
            Break(pug);
        }
    }
}
