using System;
using RALRENOR.Framework;
using UnityEngine;

/// <summary>
/// The end of a daily giveaway round: shows the coins won and offers leaving or the paid premium
/// round, which starts only once its purchase has gone through.
/// </summary>
public class DailyGiveTally : MonoBehaviour
{
	public UIButton3D exitButton;
	public UIButton3D premiumButton;
	public SpriteText coinsWonText;
	/// <summary>
	/// The store's product id of the premium round.
	/// </summary>
	public string premiumProductId;

	public event Action ExitEvent;
	public event Action PremiumEvent;

	void Start()
	{
		exitButton.SetValueChangedDelegate(OnExitClicked);
		premiumButton.SetValueChangedDelegate(OnPremiumClicked);
	}

	public void HideTally()
	{
		gameObject.SetActive(false);
	}

	public void ShowTally(DailyGiveRewardManager rewardManager)
	{
		int coinsWon = 0;
		foreach (DailyGiveReward reward in rewardManager.GetRewardHistory())
		{
			coinsWon += rewardManager.premiumMode ? reward.premiumCoinReward : reward.coinReward;
		}
		coinsWonText.Text = coinsWon.ToString("N0");
		Debug.Log("[" + Time.time + "] " + GetType() + "::ShowTally() - " + coinsWon + " coins won");
		gameObject.SetActive(true);
	}

	void OnExitClicked(IUIObject someObject)
	{
		if (ExitEvent != null)
		{
			ExitEvent();
		}
	}

	void OnPremiumClicked(IUIObject someObject)
	{
		ServiceLocator.Get.GetService<IPurchaseService>().PurchaseProduct(premiumProductId, OnPremiumPurchased);
	}

	void OnPremiumPurchased(bool success, TransactionResultData result, string error)
	{
		if (success)
		{
			if (PremiumEvent != null)
			{
				PremiumEvent();
			}
		}
		else
		{
			Debug.Log("[" + Time.time + "] " + GetType() + "::premium round not bought: " + error);
		}
	}
}
