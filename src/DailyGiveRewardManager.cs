using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pays the daily giveaway's matches: each matched picture lights its reward icon and sends a reward
/// token flying from the icon to the coin counter, which pays when it lands. Keeps the round's
/// rewards for the tally.
/// </summary>
public class DailyGiveRewardManager : MonoBehaviour
{
	/// <summary>
	/// One reward for each card picture.
	/// </summary>
	public DailyGiveReward[] rewards;
	/// <summary>
	/// The icon of each reward, in the order of rewards; dark until the reward is won.
	/// </summary>
	public Renderer[] rewardIcons;
	public DailyGiveAnimatedReward animatedRewardPrefab;
	/// <summary>
	/// Where the reward tokens fly to.
	/// </summary>
	public Transform flyTarget;

	static readonly Color DARK_COLOR = new Color(0.3f, 0.3f, 0.3f, 1f);

	/// <summary>
	/// Raised when a reward token has landed and paid.
	/// </summary>
	public event Action RewardCompleteEvent;

	List<DailyGiveReward> m_rewardHistory = new List<DailyGiveReward>();

	/// <summary>
	/// True in the bought round, which pays the premium rewards.
	/// </summary>
	public bool premiumMode { get; private set; }

	/// <summary>
	/// The rewards won this round, in the order won.
	/// </summary>
	public DailyGiveReward[] GetRewardHistory()
	{
		return m_rewardHistory.ToArray();
	}

	public void Award(DailyGiveCardEnum cardType)
	{
		int index = Array.FindIndex(rewards, r => r.cardType == cardType);
		DailyGiveReward reward = rewards[index];
		m_rewardHistory.Add(reward);
		rewardIcons[index].material.color = Color.white;
		Debug.Log("[" + Time.time + "] " + GetType() + "::Award(" + cardType + ") - " + (premiumMode ? reward.premiumCoinReward : reward.coinReward) + " coins");

		DailyGiveAnimatedReward token = (DailyGiveAnimatedReward)Instantiate(animatedRewardPrefab, rewardIcons[index].transform.position, Quaternion.identity);
		token.DoneFlyingEvent += OnDoneFlying;
		token.Fly(flyTarget.position, reward, premiumMode);
	}

	/// <summary>
	/// Starts the bought round: premium rewards, and a tally of this round only.
	/// </summary>
	public void PremiumStart()
	{
		premiumMode = true;
		m_rewardHistory.Clear();
	}

	public void DarkAllRewardIcons()
	{
		foreach (Renderer icon in rewardIcons)
		{
			icon.material.color = DARK_COLOR;
		}
	}

	/// <summary>
	/// A reward has been paid: the inventory is saved with it.
	/// </summary>
	void OnDoneFlying()
	{
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		if (RewardCompleteEvent != null)
		{
			RewardCompleteEvent();
		}
	}
}
