/*
 * Shows one randomly chosen localized tip on a loading screen.
 */
using UnityEngine;

public class LoadingScreenTips : MonoBehaviour {

	public LSpriteText tipsText;
	public int highestIndex = 19;

	// Use this for initialization
	void Start () {
		int rnd = Random.Range(1, highestIndex);
		// Range excludes highestIndex, and bumping 12 and up skips tip 12, giving 1–11 or 13–19 by
		// default.
		if (rnd >= 12) {
			rnd++;		
		}
		tipsText.ChangeLocalizedText ("loadingtips_" + rnd.ToString("D2"));
	}
}
