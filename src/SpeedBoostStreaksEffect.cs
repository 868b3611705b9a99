/*
 * Pauses and resumes an AnimatedUVs animation along with the game's pause and resume events.
 */
using UnityEngine;
using System.Collections;

public class SpeedBoostStreaksEffect : MonoBehaviour 
{
	public AnimatedUVs m_Anim;

	void Start () 
	{
		StartCoroutine(WaitThenLink());
	}

	void OnDestroy()
	{
		if (GameplayManager.instance == null) { return; }
		GameplayManager.instance.GamePauseEvent -= Pause;
		GameplayManager.instance.GameResumeEvent -= UnPause;
	}

	IEnumerator WaitThenLink()
	{
		// Subscription waits 0.5 s, and OnDestroy skips unsubscribing when the GameplayManager is
		// gone.
		yield return new WaitForSeconds(0.5f);
		GameplayManager.instance.GamePauseEvent += Pause;
		GameplayManager.instance.GameResumeEvent += UnPause;
	}

	void Pause()
	{
		m_Anim.Pause();
	}

	void UnPause()
	{
		m_Anim.UnPause();
	}
}
