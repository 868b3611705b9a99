/*
 * Declares a Chartboost ad service: Init with app credentials, then cache, check and show
 * interstitials, more-apps pages and rewarded videos, each by location string.
 */
using UnityEngine;
using System;

namespace RALRENOR.Framework
{
	public interface IChartboostService
	{
		event Action InitSuccessEvent;

		event Action DisplayRewardVideoEvent;
		event Action CloseRewardVideoEvent;

		void Init(string appKey, string appSecret, bool debugMode);

		void CacheInterstitial(string location);
		bool HasInterstitial(string location);
		void ShowInterstitial(string location);

		void CacheMoreApps(string location);
		bool HasMoreApps(string location);
		void ShowMoreApps(string location);

		void CacheRewardedVideo(string location);
		bool HasRewardedVideo(string location);
		/// <summary>
		/// Unlike the other Show methods, this takes a callback that receives an int.
		/// </summary>
		void ShowRewardedVideo(string location, Action<int> VideoEndCallback);
	}
}
