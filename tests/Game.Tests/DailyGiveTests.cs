/*
 * Drives the daily card-matching giveaway in the running game. Each test boots, can seed the
 * last-played day and the streak in PlayerPrefs, then asks for the title scene and steps frames so
 * the giveaway opens in its place. The helpers find cards, the popup and coins by live lookup, so
 * they always read whatever the current scene holds. Turns are spent by tapping a boy card, then a
 * cat card, and the tally then replaces the board.
 */
using System;
using System.Globalization;
using System.Linq;
using RALRENOR.Framework;
using UnityEngine;
using Xunit;

public class DailyGiveTests
{
	/// <summary>
	/// Read from the inventory service on every access, so a value captured earlier can be compared
	/// before and after a payout.
	/// </summary>
	static int Coins
	{
		get { return ServiceLocator.Get.GetService<InventoryService>().coins; }
	}

	/// <summary>
	/// Every live card in the loaded scenes; this is empty once the tally has taken the board away.
	/// </summary>
	static DailyGiveCard[] Cards
	{
		get { return UnityEngine.Object.FindObjectsOfType<DailyGiveCard>(); }
	}

	static DailyGivePopup Popup
	{
		get { return UnityEngine.Object.FindObjectOfType<DailyGivePopup>(); }
	}

	/// <summary>Starts the app on a new day; asking for the title then opens the giveaway.</summary>
	static DailyGiveManager Open(bool playedBefore = false, int daysAgo = 0, int streak = 0)
	{
		Boot.Scene(0);
		DailyGiveService.hasPlayedBefore = playedBefore;
		// A streak of 0 leaves both prefs unwritten. Open(true, 1, 1) writes yesterday's date with
		// a streak of one, and the welcome-back test reads five turns from that.
		if (streak > 0)
		{
			PlayerPrefs.SetString("DailyGiveLastDay", Day(-daysAgo));
			PlayerPrefs.SetInt("DailyGiveStreak", streak);
		}
		// Asking for the title is what brings up the giveaway. Three frames let the scene switch
		// and the manager appear before it is looked up.
		SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
		Engine.Run(3);
		return UnityEngine.Object.FindObjectOfType<DailyGiveManager>();
	}

	static string Day(int offset)
	{
		// The invariant culture keeps the digits and separators fixed whatever the machine's
		// culture, so the string matches the pref's format. For example, an offset of -1 gives
		// yesterday's date.
		return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	static void Tap(Component control)
	{
		// Cards and buttons take input through a child implementing IUIObject, so the tap goes to
		// that child rather than to the component passed in.
		Boot.Tap(control.GetComponentInChildren<IUIObject>());
	}

	static DailyGiveCard Card(DailyGiveCardEnum type, int which = 0)
	{
		// Cards of one type, in lookup order. ElementAt throws if fewer than which + 1 of them
		// exist.
		return Cards.Where(c => c.GetCardType() == type).ElementAt(which);
	}

	/// <summary>Spends every turn on a mismatch and waits for the tally.</summary>
	static void PlayOutTheTurns(DailyGiveManager giveaway)
	{
		DailyGiveCard boy = Card(DailyGiveCardEnum.Boy), cat = Card(DailyGiveCardEnum.Cat);
		// Four mismatched pairs use up the four turns a first open shows. The 190 frames then let
		// the tally come up.
		for (int turn = 0; turn < 4; turn++)
		{
			Tap(boy);
			Tap(cat);
		}
		Engine.Run(190);
	}

	[Fact]
	public void ANewDayOpensTheGiveawayBeforeTheTitleWithTwelveCardsFaceDownAndStreakPlusThreeTurns()
	{
		DailyGiveManager giveaway = Open();
		// Level 6 is the giveaway scene. No card has a face renderer on, so the whole board starts
		// face down.
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal(12, Cards.Length);
		Assert.DoesNotContain(Cards, c => c.pugRenderer.enabled || c.boyRenderer.enabled || c.catRenderer.enabled || c.magnetRenderer.enabled);
		Assert.Equal("4", giveaway.turnCounter.Text);
	}

	[Fact]
	public void AMismatchFlipsBackAndCostsATurnAndAPairPaysItsRewardOnce()
	{
		DailyGiveManager giveaway = Open();
		int coins = Coins;
		Tap(Card(DailyGiveCardEnum.Boy, 0));
		Tap(Card(DailyGiveCardEnum.Cat));
		Assert.Equal("3", giveaway.turnCounter.Text);

		// The boy card is face down again, so it starts the next pair.
		Tap(Card(DailyGiveCardEnum.Boy, 0));
		Tap(Card(DailyGiveCardEnum.Boy, 1));
		Assert.Equal("2", giveaway.turnCounter.Text);
		// The pair's reward plays as an animation first. Coins are added only after it has run 61
		// frames, and the counter is formatted N0 (1000 shows with a group separator).
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<DailyGiveAnimatedReward>());
		Assert.Equal(coins, Coins);
		Engine.Run(61);
		Assert.Equal(coins + 1000, Coins);
		Assert.Equal((coins + 1000).ToString("N0"), giveaway.coinCounter.Text);
		// Leaving for the title must not pay the reward a second time.
		SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
		Engine.Run(1);
		Assert.Equal(coins + 1000, Coins);
		// The winnings were saved as they were paid.
		Boot.Scene(0, Application.persistentDataPath);
		Assert.Equal(coins + 1000, Coins);
	}

	[Fact]
	public void WithNoTurnsLeftTheTallyShowsAndExitGoesToTheTitleNotOfferedAgainThatDay()
	{
		DailyGiveManager giveaway = Open();
		PlayOutTheTurns(giveaway);
		Assert.Empty(Cards);
		Assert.True(giveaway.tally.gameObject.activeSelf);
		Assert.Equal("0", giveaway.tally.coinsWonText.Text);
		// The giveaway's track is captured before exit so the title can be checked for playing the
		// same clip.
		AudioClip music = giveaway.m_mainMenuMusic;
		Boot.Click("TallyExit");
		Assert.Equal(1, Application.loadedLevel);
		// The title carries on the giveaway's track.
		Engine.Run(5);
		Assert.True(ServiceLocator.Get.GetService<MusicService>().IsPlaying(music));
		// A second request for the title stays on level 1, so the giveaway is not offered again
		// the same day.
		SceneChangeManager.ChangeSceneNoLoading(SceneEnum.TITLE, true);
		Engine.Run(1);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ThePremiumRoundStartsOnlyOnceItsPurchaseGoesThrough()
	{
		DailyGiveManager giveaway = Open();
		PlayOutTheTurns(giveaway);
		// With no purchase set to succeed, the click leaves the tally up and deals no cards.
		Boot.Click("MegaPrize");
		Assert.True(giveaway.tally.gameObject.activeSelf);
		Assert.Empty(Cards);

		((BasePurchaseService)ServiceLocator.Get.GetService<IPurchaseService>()).SucceedNextPurchase();
		Boot.Click("MegaPrize");
		Assert.False(giveaway.tally.gameObject.activeSelf);
		Assert.Equal(12, Cards.Length);
		Assert.True(giveaway.rewardManager.premiumMode);
	}

	[Fact]
	public void CloseOrBackAsksToQuitNoStaysAndYesLeaves()
	{
		// Played before, so the intro popup appears. OK closes it, and 61 frames let it animate
		// away.
		Open(true);
		Boot.Click("OK");
		Engine.Run(61);
		Assert.Null(Popup);

		// Escape is given for one frame and nothing on the next. The quit popup is up after that
		// second frame.
		InputState back = new InputState();
		back.keys.Add(KeyCode.Escape);
		Engine.Run(1, back);
		Engine.Run(1);
		Assert.Equal(DailyGivePopupEnum.Quit, Popup.popupType);
		Boot.Click("No");
		Engine.Run(61);
		Assert.Null(Popup);
		Assert.Equal(6, Application.loadedLevel);

		// The close button asks the same question, and yes leaves for the title (level 1).
		Boot.Click("closeButton");
		Boot.Click("Yes");
		Engine.Run(61);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheIntroIsTheTutorialTheFirstTimeThenComeBackEveryDayOrWelcomeBackWithTheTurns()
	{
		Open();
		Assert.Equal(DailyGivePopupEnum.Tutorial, Popup.popupType);
		Open(true);
		Assert.Equal(DailyGivePopupEnum.ComeBackEveryDay, Popup.popupType);
		// Last played yesterday with a streak of one gives the welcome-back popup and five turns,
		// which the popup also shows as "5 turns".
		DailyGiveManager giveaway = Open(true, 1, 1);
		Assert.Equal(DailyGivePopupEnum.WelcomeBack, Popup.popupType);
		Assert.Equal("5", giveaway.turnCounter.Text);
		Assert.Equal("5 turns", Popup.GetComponentInChildren<LSpriteText>().Text);
	}

	[Fact]
	public void TheStreakKeepsOnTheSameDayGrowsOnTheNextStartsAgainAfterAGapAndCountsUpToFiveForTurns()
	{
		Boot.Scene(0);
		// On the same day the streak stays at 3, yesterday grows it to 4, and three days back
		// restarts it at 1. A streak of 7 from yesterday grows past five, but the clamped count
		// stops at 5.
		Assert.Equal(3, Streak(0, 3));
		Assert.Equal(4, Streak(-1, 3));
		Assert.Equal(1, Streak(-3, 3));
		Streak(-1, 7);
		Assert.Equal(5, DailyGiveService.consecutiveDaysPlayedClamped);
	}

	static int Streak(int lastDay, int streak)
	{
		// Writes the last-played day as an offset from today along with the streak, then reads the
		// streak the service derives from them.
		PlayerPrefs.SetString("DailyGiveLastDay", Day(lastDay));
		PlayerPrefs.SetInt("DailyGiveStreak", streak);
		return DailyGiveService.consecutiveDaysPlayed;
	}
}
