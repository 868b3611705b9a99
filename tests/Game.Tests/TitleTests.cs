/*
 * Tests of the title screen and what it leads to: the launch film, loading tips, first-launch
 * gift, start, credits, back key, social buttons and controller cursor. Most tests boot through
 * OpenTitle, which loads scene 0 and then scene 1, and then step frames with Engine.Run or wait on
 * a condition with Boot.RunUntil. Buttons are clicked only after ButtonsEnabled turns true, since
 * the title starts with its controls disabled. Output checks read the text captured by Boot.Log
 * around a block of actions.
 */
using System.Text.RegularExpressions;
using RALRENOR.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
	/// <summary>Starts the app and opens the title, as the loading screen does; the data folder is kept.</summary>
	static string OpenTitle(string dataPath = null)
	{
		// The returned data folder can be passed back in later, so a second call sees the saved
		// state of the first, like a relaunch.
		dataPath = Boot.Scene(0, dataPath);
		ShowTitle();
		return dataPath;
	}

	static void ShowTitle()
	{
		SceneManager.LoadScene(1);
		Engine.Run(2);
	}

	static bool ButtonsEnabled()
	{
		return GameObject.Find("StartButton").GetComponent<UIButton3D>().controlIsEnabled;
	}

	[Fact]
	public void LaunchPlaysTheFilmOnceThenTheLoadingScreenShowsATipThenTheTitle()
	{
		Boot.Scene(0);
		// Cleared before the run, so the daily-give flag is already false when loading starts.
		DailyGiveService.dailyGiveAvailable = false;
		string log = Boot.Log(() => Boot.RunUntil(() => Application.loadedLevel == 4));
		// Single means the film is logged exactly once for the whole launch.
		Assert.Single(Regex.Matches(log, "plays the film PugCinematic.mp4"));
		Engine.Run(1);
		LSpriteText tip = GameObject.Find("Tips").GetComponent<LSpriteText>();
		// The pattern accepts keys 01 to 09, 10, 11 and 13 to 19; 12 and 00 fail.
		Assert.Matches("^loadingtips_(0[1-9]|1[013-9])$", tip.m_localizationKey);
		Assert.Equal(QuameVio.Localization.LabelManager.GetTextID(tip.m_localizationKey), tip.Text);
		Boot.RunUntil(() => Application.loadedLevel == 1);
	}

	[Fact]
	public void TitleEnablesItsButtonsAfterTheIntroPlaysMusicAndGivesTheGiftOnTheFirstLaunchOnly()
	{
		string data = Boot.Scene(0);
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		// Marking one utility as new should make the badge count read "1".
		inventory.UtilitiesList[0].isNew = true;
		ShowTitle();
		// Right after the title loads its buttons are still off, while the thanks popup and gift
		// are already in place.
		Assert.False(ButtonsEnabled());
		Assert.Equal("1", GameObject.Find("m_newBadgeText").GetComponent<SpriteText>().Text);
		Assert.StartsWith("Thanks for installing!", GameObject.Find("ThanksPopUp").GetComponent<PopUpPanelThanks>().m_descriptionText.Text);
		Assert.Equal(3, inventory.GetUtilityDataByType("Boost3").quantity);
		Assert.Equal(3, inventory.GetUtilityDataByType("Revive").quantity);
		Boot.RunUntil(ButtonsEnabled);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TitlePug>());
		// The title pug wears the current costume.
		Assert.Equal("Bogart", UnityEngine.Object.FindObjectOfType<TitlePug>().GetComponent<Renderer>().sharedMaterial.mainTexture.name);
		AudioSource music = GameObject.Find("Services").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("MainMenuMusic", music.clip.name);

		// Reopening on the same data folder acts as a second launch: no thanks popup, and the
		// Boost3 count stays 3 instead of growing.
		OpenTitle(data);
		Assert.Null(GameObject.Find("ThanksPopUp"));
		Assert.Equal(3, ServiceLocator.Get.GetService<InventoryService>().GetUtilityDataByType("Boost3").quantity);
	}

	[Fact]
	public void StartFadesInTheWhitePlaneThenLoadsTheGame()
	{
		OpenTitle();
		Boot.RunUntil(ButtonsEnabled);
		Boot.Click("StartButton");
		Boot.RunUntil(() => GameObject.Find("WhitePlane") != null);
		Assert.True(GameObject.Find("WhitePlane").GetComponent<Renderer>().enabled);
		Boot.RunUntil(() => Application.loadedLevel == 3);
	}

	[Fact]
	public void OptionsLeadToScrollingCreditsThatATapPausesAndBackReturnsToATitleWithOnePug()
	{
		OpenTitle();
		Boot.RunUntil(ButtonsEnabled);
		Boot.Click("OptionsButton");
		Boot.RunUntil(() => GameObject.Find("CreditsButton") != null);
		Boot.Click("CreditsButton");
		Engine.Run(90);
		Transform text = GameObject.Find("CreditsText").transform;
		float y = text.localPosition.y;
		Engine.Run(1);
		// A larger y after one more step shows the credits are scrolling.
		Assert.True(text.localPosition.y > y);
		// A tap at (512, 384) pauses the scroll; y is read one step later, then must not change
		// over ten steps.
		Engine.Run(1, new InputState { mouseButton = true, mousePosition = new Vector3(512, 384, 0) });
		Engine.Run(1);
		y = text.localPosition.y;
		Engine.Run(10);
		Assert.Equal(y, text.localPosition.y);

		// Escape leaves the credits and goes back to the options panel.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Boot.RunUntil(() => GameObject.Find("OptionsBackButton") != null);
		Assert.Null(GameObject.Find("CreditsText"));
		Boot.Click("OptionsBackButton");
		Boot.RunUntil(ButtonsEnabled);
		Engine.Run(1);
		// Exactly one BoneAnimation must exist after returning, so going through the options adds
		// no second pug.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SmoothMoves.BoneAnimation>());
	}

	[Fact]
	public void BackKeyOnTheBareTitleQuits()
	{
		OpenTitle();
		// The thanks popup is dismissed first, so Escape acts on the title itself.
		Boot.Click("ThanksOkButton");
		// Engine.Run returning false is taken as the app having quit.
		Assert.False(Engine.Run(1, new InputState { keys = { KeyCode.Escape } }));
	}

	[Fact]
	public void SocialPanelSignsInAndShowsAchievementsAndLeaderboard()
	{
		OpenTitle();
		string log = Boot.Log(() =>
		{
			Boot.Click("SignInButton");
			Boot.Click("AchievementsButton");
			Boot.Click("LeaderboardButton");
		});
		Assert.True(ServiceLocator.Get.GetService<IGameCenterPlayStoreService>().IsAuthenticated);
		Assert.Contains("shows the achievements", log);
		Assert.Contains("shows the leaderboards", log);
	}

	[Fact]
	public void ControllerArrowsMoveTheCursorAndButtonZeroPressesTheButtonUnderIt()
	{
		OpenTitle();
		Boot.Click("ThanksOkButton");
		Boot.RunUntil(ButtonsEnabled);
		Transform cursor = GameObject.Find("Cursor").transform;
		Vector3 before = cursor.position;
		Engine.Run(1, new InputState { keys = { KeyCode.UpArrow } });
		// One up-arrow step moves the cursor up 16 units, compared to 3 decimal places.
		Assert.Equal(before.y + 16, cursor.position.y, 3);
		string log = Boot.Log(() =>
		{
			Engine.Run(1, new InputState { keys = { KeyCode.JoystickButton0 } });
			Engine.Run(10);
		});
		// Button 0 presses the button under the cursor, which logs the play action.
		Assert.Contains("MainMenu - Play", log);
	}
}
