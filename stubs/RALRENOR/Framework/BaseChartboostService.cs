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
			m_cached.Add("more apps " + location);
		}

		public bool HasMoreApps(string location)
		{
			return m_cached.Contains("more apps " + location);
		}

		public void ShowMoreApps(string location)
		{
			Show("more apps " + location);
		}

		public void CacheRewardedVideo(string location)
		{
			m_cached.Add("rewarded video " + location);
		}

		public bool HasRewardedVideo(string location)
		{
			return m_cached.Contains("rewarded video " + location);
		}

		/// <summary>
		/// The video ends at once and grants nothing, so the callback gets 0.
		/// </summary>
		public void ShowRewardedVideo(string location, Action<int> VideoEndCallback)
		{
			if (DisplayRewardVideoEvent != null)
			{
				DisplayRewardVideoEvent();
			}
			Show("rewarded video " + location);
			VideoEndCallback(0);
		}

		void Show(string ad)
		{
			if (!m_cached.Contains(ad))
			{
				Debug.Log(GetType() + ": no " + ad + " cached to show.");
				return;
			}
			Debug.Log(GetType() + ": shows " + ad + ".");
			if (CloseRewardVideoEvent != null)
			{
				CloseRewardVideoEvent();
			}
		}
	}
}
