// Stand-in for the Chartboost ad service where no ads may run: it never shows an interstitial.
using UnityEngine;

namespace RALRENOR.Framework
{
	public class FakeChartboostService : BaseChartboostService
	{
		public override void ShowInterstitial(string location)
		{
			Debug.Log(GetType() + "::ShowInterstitial(" + location + ") - shows no ad.");
		}
	}
}
