/*
 * On first trigger contact with the pug, plays effects and calls Bush; destroying the collider
 * prevents further triggers.
 */
using UnityEngine;

public class BushObstacle : Baddie
{
    public Animation pugHitAnimation;
    public ParticleSystemSystem leafBurst;

    void OnTriggerEnter(Collider accidentPronePug)
    {
        Pug thePug = accidentPronePug.GetComponent<Pug>();

        if (thePug != null)
        {
            pugHitAnimation.Play();
            thePug.Bush();
            leafBurst.Play();
            Destroy(GetComponent<Collider>());
        }
    }
}
