// Stand-in for the Chartboost ad service, with no network: it caches places by name and "shows" a
// cached ad by logging it; the ad closes at once, which raises CloseRewardVideoEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALRENOR.Framework
{
	public class BaseChartboostService : IChartboostService
	{
		HashSet<string> m_cached = new HashSet<string>();

		public event Action InitSuccessEvent;
		public event Action DisplayRewardVideoEvent;
		public event Action CloseRewardVideoEvent;

		public void Init(string appKey, string appSecret, bool debugMode)
		{
			Debug.Log(GetType() + "::Init(" + appKey + ", ***)");
			if (InitSuccessEvent != null)
			{
				InitSuccessEvent();
			}
		}

		public void CacheInterstitial(string location)
		{
			m_cached.Add("interstitial " + location);
		}

		public bool HasInterstitial(string location)
		{
			return m_cached.Contains("interstitial " + location);
		}

		public void ShowInterstitial(string location)
		{
			Show("interstitial " + location);
		}

		public void CacheMoreApps(string location)
		{
		}

		public bool HasMoreApps(string location)
		{
			return false;
		}

		public void ShowMoreApps(string location)
		{
		}

		public void CacheRewardedVideo(string location)
		{
		}

		public bool HasRewardedVideo(string location)
		{
			return false;
		}

		public void ShowRewardedVideo(string location, Action<int> VideoEndCallback)
		{
		}

		void Show(string ad)
		{
			if (!m_cached.Contains(ad))
			{
				Debug.Log(GetType() + ": no " + ad + " cached to show.");
				return;
			}
			// A shown ad stays cached here, so HasInterstitial stays true and the ad can be shown
			// again; Chartboost uses up a cached ad when it shows it, so it must be cached again.
			Debug.Log(GetType() + ": shows " + ad + ".");
			if (CloseRewardVideoEvent != null)
			{
				CloseRewardVideoEvent();
			}
		}
	}
}
