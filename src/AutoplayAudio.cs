/*
 * Plays the configured audio clip once when the object starts.
 */
using UnityEngine;

public class AutoplayAudio : MonoBehaviour
{
    public AudioSingletonEnum audioToAutoplay;

    private void Start()
    {
		ServiceLocator.Get.GetService<AudioService>().PlaySound(audioToAutoplay);
    }
}
