/*
 * Drives the menu through Program.Open and Program.Run with scripted command lines. Standard
 * output is captured, so printed events can be checked as well as object state. Constants and
 * EnergyManager keep static state across tests, so the constructor wipes prefs and resets the
 * flags. A test may call Run several times; each call rebuilds the scene but keeps the progress in
 * PlayerPrefs. Helpers write raw energy records, mark every tutorial done and check panel
 * positions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test opens the menu scene as the example does, on fresh progress, and presses its buttons.
public class MenuTests
{
	MainMenu menu;

	public MenuTests()
	{
		// Replaces the in-memory table, so the file saved by an earlier Run is never read back in.
		PlayerPrefs.DeleteAll();
		Constants.OnNextPressed = false;
		Constants.SelectedGameMode = Constants.GAME_MODE.STORYMODE;
	}

	string Run(string input, Action beforeInput = null)
	{
		StringWriter output = new StringWriter();
		// Each Run gets a fresh writer, so its output covers only that Open and that input.
		Console.SetOut(output);
		menu = Program.Open();
		// Runs after Start has been sent but before any command.
		if (beforeInput != null)
			beforeInput();
		Program.Run(menu, new StringReader(input));
		return output.ToString();
	}

	static void SetEnergy(int energy, int secondsAgo)
	{
		PlayerPrefs.SetInt("Energy", energy);
		// Sets the refill count as taken secondsAgo seconds in the past.
		PlayerPrefs.SetString("EnergyTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo).ToString());
	}

	static void FinishTutorials()
	{
		foreach (string tutorial in new[] { "MovementTutorial", "FightTutorial", "FireExtinguisherTutorial", "CartTutorial", "SuperMoveTutorial" })
			PlayerPrefs.SetInt(tutorial, 1);
	}

	static bool IsOnScreen(AnimateTweenUsingPositionArray panel)
	{
		// A y of 0 is position index 0, as Program sets it up.
		return panel.transform.localPosition.y == 0;
	}

	static int Count(string output, string line)
	{
		// Splitting on the text gives one piece more than the number of times it occurs.
		return output.Split(line).Length - 1;
	}

	[Fact]
	public void OpeningSetsUpProgressShowsTheAdAndRefreshesTheEnergyBar()
	{
		PlayerPrefs.SetInt("XP", 130);
		PlayerPrefs.SetInt("Coins", 7);
		// UseEnergy runs after opening, taking energy from 10 to 9, which gives the 0.9 bar
		// checked below.
		string output = Run("wait 10", EnergyManager.UseEnergy);
		Assert.True(PreferenceManager.isLevelUnlocked(1) && PreferenceManager.isItemBought(1) && PreferenceManager.getItemEquipped() == 1);
		Assert.Equal("2", menu.levelNumber.text);
		// 130 XP is level 2 with 30 of 200, which gives 0.15.
		Assert.Equal(0.15f, menu.levelBar.localScale.x, 3);
		Assert.Equal("7", menu.coinCurrency.text);
		Assert.Equal(0.9f, menu.mEnergyBar.fill.localScale.x, 3);
		Assert.Contains("menu ad shown", output);
		Assert.False(menu.waitingBG.activeSelf);
	}

	[Fact]
	public void PlayLoadsTheFirstUnfinishedTutorialWithoutEnergy()
	{
		PlayerPrefs.SetInt("MovementTutorial", 1);
		PlayerPrefs.SetInt("FightTutorial", 1);
		// With tutorials 1 and 2 done, level 3 is expected and no energy spent.
		string output = Run("OnPlayButtonPressed\nwait 2");
		Assert.Equal(3, Constants.Selected_Level);
		Assert.Equal("Santa Escape", SwitchScreenScript.Target);
		Assert.Contains("scene loaded: LoadingScene", output);
		Assert.Equal(EnergyManager.EnergyValueMax, EnergyManager.EnergyValue);
	}

	[Fact]
	public void PlayOnFirstLaunchSpendsEnergyAndLoadsTheLevelOrOpensTheEnergyScreen()
	{
		FinishTutorials();
		Assert.Contains("scene loaded: LoadingScene", Run("OnPlayButtonPressed\nwait 2"));
		Assert.Equal(9, EnergyManager.EnergyValue);

		Constants.SelectedGameMode = Constants.GAME_MODE.RIOT;
		Assert.Contains("scene loaded: hintMode", Run("loadGameplayScene\nwait 2"));

		// Zero energy with the refill clock starting now, so none has come back yet.
		SetEnergy(0, 0);
		string output = Run("loadGameplayScene\nwait 2");
		Assert.DoesNotContain("scene loaded", output);
		Assert.True(IsOnScreen(menu.Energy));
	}

	[Fact]
	public void PlayOpensTheLevelScreenAtTheEscapeLevelsChapter()
	{
		FinishTutorials();
		PreferenceManager.setFirstLaunch();
		// Each pair is an escape level and the chapter expected to show. So 10 gives 0, 11 and 20
		// give 1, and 21 gives 2.
		foreach (int[] edge in new[] { new[] { 10, 0 }, new[] { 11, 1 }, new[] { 20, 1 }, new[] { 21, 2 } })
		{
			PlayerPrefs.SetInt("EscapeLevel", edge[0]);
			Run("OnPlayButtonPressed\nwait 0.2");
			for (int chapter = 0; chapter < 3; chapter++)
				Assert.Equal(chapter == edge[1], menu.levels.chapters[chapter].activeSelf);
		}
		Assert.Equal(MainMenu.View.LEVELS, menu.currentView);
		Assert.True(IsOnScreen(menu.LevelsMain));
		// On fresh progress, level 1 is expected open and level 2 locked.
		Assert.False(menu.levels.levelLocks[0].activeSelf);
		Assert.True(menu.levels.levelLocks[1].activeSelf);
		Assert.False(menu.ModeObj.activeSelf);
		// The second Play, from the level screen, is expected to show the mode object.
		Run("OnPlayButtonPressed\nwait 0.25");
		Assert.True(menu.ModeObj.activeSelf);
	}

	[Fact]
	public void ComingBackWithNextPressedGoesStraightToPlay()
	{
		FinishTutorials();
		PreferenceManager.setFirstLaunch();
		Constants.OnNextPressed = true;
		Run("");
		Assert.Equal(MainMenu.View.LEVELS, menu.currentView);
		Assert.False(Constants.OnNextPressed);
	}

	[Fact]
	public void StoreOpensAtTheEquippedItemAndBackClosesIt()
	{
		PreferenceManager.setItemEquipped(4);
		// The three Backs are expected to close the store and return to START without quitting.
		string output = Run("onStorePressed\nItemSelected\nOnBackButtonPressed\nwait 0.8\nOnBackButtonPressed\nwait 0.2\nOnBackButtonPressed");
		Assert.Equal(0.3f, menu.StoreScreen.GetComponentInChildren<tk2dUIScrollableArea>().Value, 3);
		Assert.Equal(1, Count(output, "StoreScreen rotated to (0, 0, -180)"));
		Assert.DoesNotContain("Quit", output);
		Assert.Equal(MainMenu.View.START, menu.currentView);
		Assert.True(menu.isAttacking);
	}

	[Fact]
	public void IAPScreenStepsBackFromTheCashPageThenTheScreen()
	{
		string output = Run("OnAdCashPressed\nOnBackButtonPressed\nOnBackButtonPressed\nOnAdCoinsPressed");
		// Expected order: the first Back closes only the cash page, and the second slides the
		// screen off.
		Assert.Contains("cashPage shown\nSTART\ncashPage hidden\nSTART\nIAPScreen moved to (0, -1000, 0)", output);
		Assert.True(menu.isIAPView && IsOnScreen(menu.IAPScreen));
		Assert.False(menu.TopBar.GetComponent<TopBarManipulator>().menuBar.activeSelf);

		PlayerPrefs.SetInt("Cash", 50);
		// Raises the purchase event directly; the menu is expected to show the new cash.
		InAppHandler.CompleteCashPurchase(50);
		Assert.Equal("50", menu.cashCurrency.text);
		InAppHandler.ReportAdStatus(true);
		Assert.True(PreferenceManager.AdsRemoved);
	}

	[Fact]
	public void EnergyScreenShowsStepsAndRefillsFromAnAd()
	{
		Run("OnEnergyPressed");
		Assert.Equal("YOUR ENERGY IS CURRENTLY FULL", menu.energyFillText.text);
		Assert.False(menu.energyFillButton.activeSelf);
		EnergyManager.UseEnergy();
		menu.SendMessage("OnEnergyPressed");
		Assert.NotEqual("YOUR ENERGY IS CURRENTLY FULL", menu.energyFillText.text);

		// 7 stored and counted 300 s ago, so 7 energy with half of the next one refilled.
		SetEnergy(7, 300);
		string output = Run("OnEnergyPressed\nOnEnergyRefillPressed\nOnEnergyRefillPressed\nonNotificationCanceled\nonNotificationRetryPressed\nwait 1");
		Assert.Contains("energyTime text: 3", output);
		Assert.Equal("2", menu.energyTime.text);
		Assert.True(menu.energyFillButton.activeSelf);
		// One refill is expected to add exactly one energy, making 8.
		Assert.Equal(8, EnergyManager.EnergyValue);
		Assert.Equal(1, Count(output, "energyRefillSound played"));
		Assert.Equal(2, Count(output, "Notification moved to (0, 0, 0)"));
	}

	[Fact]
	public void BackClosesTheOverlayThenTheLevelScreenThenQuits()
	{
		FinishTutorials();
		PreferenceManager.setFirstLaunch();
		string output = Run("OnPlayButtonPressed\nOnEnergyPressed\nOnBackButtonPressed\nOnEnergyPressed\nOnEnergyRefillCanceled\nOnBackButtonPressed\nOnBackButtonPressed\nOnPlayButtonPressed");
		Assert.EndsWith("Quit", output.Trim());
		Assert.Equal(MainMenu.View.START, menu.currentView);
		Assert.False(IsOnScreen(menu.Energy) || IsOnScreen(menu.LevelsMain));
		// The menu ad is expected to be shown again after it was last hidden.
		Assert.True(output.LastIndexOf("menu ad shown") > output.LastIndexOf("menu ad hidden"));
	}

	[Fact]
	public void RateUsFollowsTheLevelUpAtLevelTwoOrFive()
	{
		Application.identifier = "test.app";
		// 1000 XP is exactly level 5 (100 + 200 + 300 + 400).
		PlayerPrefs.SetInt("XP", 1000);
		Run("ShowLevelUpScreen 5\nOnLevelUpContinuePressed\nRateUsLATER");
		Assert.Equal("5", menu.levelUpScreenVal.text);
		Assert.False(PreferenceManager.HasRatedUs || IsOnScreen(menu.RateUs));

		// 100 XP is exactly level 2.
		PlayerPrefs.SetInt("XP", 100);
		string output = Run("ShowLevelUpScreen 2\nOnLevelUpContinuePressed\nOnBackButtonPressed\nRateUsYES\nOnBackButtonPressed");
		Assert.Contains("RateUs moved to (0, 0, 0)", output);
		Assert.Contains("page opened: market://details?id=test.app\nRateUs moved to (0, -1000, 0)\nSTART\nQuit", output);
		Assert.True(PreferenceManager.HasRatedUs);

		// Already rated, so no prompt is expected.
		Assert.DoesNotContain("RateUs moved to (0, 0, 0)", Run("OnLevelUpContinuePressed"));
		PreferenceManager.HasRatedUs = false;
		// 300 XP is level 3 (100 + 200), which is neither 2 nor 5, so no prompt.
		PlayerPrefs.SetInt("XP", 300);
		Assert.DoesNotContain("RateUs moved to (0, 0, 0)", Run("OnLevelUpContinuePressed"));
	}

	[Fact]
	public void LeaderboardButtonAsksForTheLeaderboard()
	{
		Assert.Contains("leaderboard asked for", Run("OnLeaderboardPressed"));
	}

	[Fact]
	public void EnergyRefillsOneEveryTenMinutesUpToTheCap()
	{
		// 5 stored, counted 900 s ago: 5 + 900 / 600 = 6. Full comes at -900 + 5 × 600 = 2100 s
		// from now.
		SetEnergy(5, 900);
		Assert.Equal(6, EnergyManager.EnergyValue);
		Assert.InRange(EnergyManager.RemainingSeconds, 2099, 2100);
		// SetEnergy keeps the 300 s already refilled, so the count moves to 300 s ago with 5
		// stored. Remaining becomes -300 + 3000 = 2700.
		EnergyManager.UseEnergy();
		Assert.Equal(5, EnergyManager.EnergyValue);
		Assert.InRange(EnergyManager.RemainingSeconds, 2699, 2700);
		// 4000 s refills 6, and 11 is capped at 10.
		SetEnergy(5, 4000);
		Assert.Equal(10, EnergyManager.EnergyValue);
		Assert.Equal(0, EnergyManager.RemainingSeconds);
		// From full the refill clock starts now, so 600 s remain. The range allows for the clock
		// ticking between calls.
		EnergyManager.UseEnergy();
		Assert.InRange(EnergyManager.RemainingSeconds, 599, 600);
	}

	[Fact]
	public void XpLevelTakesOneHundredTimesTheLevelToPass()
	{
		// Each row is XP, level, XP into the level, and XP the level needs.
		foreach (int[] row in new[] { new[] { 99, 1, 99, 100 }, new[] { 100, 2, 0, 200 }, new[] { 300, 3, 0, 300 } })
		{
			PlayerPrefs.SetInt("XP", row[0]);
			int into = 0, needed = 0;
			Assert.Equal(row[1], PreferenceManager.getXP_LEVEL(ref into, ref needed));
			Assert.Equal(new[] { row[2], row[3] }, new[] { into, needed });
		}
	}
}
