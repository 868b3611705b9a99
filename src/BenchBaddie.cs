/*
 * Each new physics contact with the pug plays the bench sound, records the achievement and bounces
 * the pug; there is no once-only guard.
 */
using UnityEngine;

public class BenchBaddie : Baddie
{
    void OnCollisionEnter(Collision accidentPronePug)
    {
        Pug thePug = accidentPronePug.gameObject.GetComponent<Pug>();
		
		
        if (thePug != null)
        {
            Benched(thePug);
        }
    }
	
    public void Benched(Pug pug)
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.COLLIDE_BENCH);
        ServiceLocator.Get.GetService<PugRunAchievementService>().PugBenchKnock();

        pug.Bounce();
    }
}
