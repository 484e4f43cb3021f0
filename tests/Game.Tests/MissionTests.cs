/*
 * Checks missions through the running game. Each test seeds saved missions and a star count in
 * player prefs before StartPlaying, so the level starts with them, and then drives the shop, a
 * flight or a restart. Results are read from the screen dump's labels and from the live missions
 * controller. The Missions property fetches the controller on every call, so it follows the game
 * across restarts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : PlayingTest
{
	// Saved missions the player has: a height of 1 m is reached in every flight, 9999 m in none.
	void StartWithMissions(int stars = 0, int coins = 0)
	{
		// The doubled braces are string.Format escapes for the JSON object's own braces; only {0}
		// is replaced, with the altitude goal.
		string mission = "{{\"TypeId\":\"LevelAltitudeMission\",\"AltitudeGoal\":{0}}}";
		// This builds a JSON array of three missions: slot 0 has a 1 m goal and slots 1 and 2 have
		// 9999 m goals, so a flight can earn only the first.
		PlayerPrefs.SetString("Missions.Current", "[" + string.Format(mission, 1) + "," + string.Format(mission, 9999) + "," + string.Format(mission, 9999) + "]");
		// The stored and the displayed star counts start equal;
		// MissionsAndStarsAreTheSameAfterARestart checks that they match again after a flight and
		// a restart.
		EncryptedPlayerPrefs.SetInt("Missions.NumStars", stars);
		EncryptedPlayerPrefs.SetInt("Missions.NumStarsDisplay", stars);
		StartPlaying(coins);
	}

	static MissionsController Missions { get { return Game.MissionsController; } }

	[Fact]
	public void AMissionIsSkippedForCoinsAndRefusedWhenTheCoinsFallShort()
	{
		StartWithMissions(0, 500);
		ClickOnMenu("button_shop");
		Run("click button_goodies");
		// Shop item 06 skips mission 1, and its description names the mission in slot 0.
		Assert.Contains("item_06_closed/open/labelDescription: Counts mission 1 as achieved: Reach a height of 1 m\n", Run("click item_06_closed", "screen"));
		// With 500 coins the skip takes all of them. The coin label, padded to six digits, then
		// reads 000000, and the first mission earns one star.
		Assert.Equal("Purchased\nThe item is yours.", Press("button_buy"));
		Assert.True(Missions.CurrentActiveMissions[0].IsAchieved);
		Assert.Equal(1, Missions.NumMissionStars);
		Assert.Contains("/labelNumCoins: 000000\n", Run("screen"));

		// Item 07 skips mission 2, but no coins are left, so the purchase is refused, slot 1 stays
		// open and the stars stay at 1.
		Run("click item_07_closed");
		Assert.Equal("Not enough money\nYou do not have enough coins for this item.", Press("button_buy"));
		Assert.False(Missions.CurrentActiveMissions[1].IsAchieved);
		Assert.Equal(1, Missions.NumMissionStars);
	}

	[Fact]
	public void AMissionAchievedInFlightShowsItsBannerItsStarAndANewMission()
	{
		StartWithMissions();
		ClickOnMenu("button_new_game");
		FlyWithoutGeneratedItems();  // a death would skip the banner
		WaitFor(() => HostCommands.Screen().Contains("mission_achieved_widget/labelMissionTitle: Reach a height of 1 m\n"), 120f);
		// The star's animation ends the results' missions step, before the step's 2.5 s fallback.
		Func<string> step = () => GameObject.Find("/finished_state").GetComponent<FSMSystem>().CurrentStateName;
		WaitFor(() =>
		{
			// A tutorial hint may pause the flight, and clicking resume lets it go on to the
			// results.
			if (CurrentLevelState() == "LevelStateTutorialPaused") Run("click button_resume");
			return step() == "FinishedStateMissions";
		}, 600f);
		// This 1 s limit sits below the step's 2.5 s fallback, so passing it means the star's
		// animation ended the step.
		WaitFor(() => step() != "FinishedStateMissions", 1f);
		string screen = FlyToResults();
		Assert.True(Shown("panel_missions/star_0/star_full"));
		Assert.False(Shown("panel_missions/star_1/star_full"));
		// Slot 0 now holds a newly drawn mission that is not yet achieved, so its description
		// replaces the 1 m one; slot 1 keeps its 9999 m goal.
		Assert.DoesNotContain("labelMission1: Reach a height of 1 m\n", screen);
		Assert.Contains("labelMission1: " + Missions.CurrentActiveMissions[0].GetLocalizedDescription() + "\n", screen);
		Assert.Contains("labelMission2: Reach a height of 9999 m\n", screen);
		Assert.False(Missions.CurrentActiveMissions[0].IsAchieved);
	}

	[Fact]
	public void TheFifthStarOpensTheRewardBoxes()
	{
		// The 1 m mission's star on top of four saved stars makes the fifth, and the level goes to
		// the reward boxes.
		StartWithMissions(4);
		ClickOnMenu("button_new_game");
		WaitFor(() => CurrentLevelState() == "LevelStateRewardBoxes", 120f);
		Assert.DoesNotContain(" reached!", Run("screen"));
		int before = Wealth();
		// Both boxes are clicked until the state moves on. Afterwards something in the wealth sum
		// has grown and the star count is back to 0.
		ClickUntilLeaving("LevelStateRewardBoxes", "reward_left", "reward_right");
		Assert.Equal("LevelStateFinished", CurrentLevelState());
		Assert.True(Wealth() > before);
		Assert.Equal(0, Missions.NumMissionStars);
	}

	// The coins and the consumables in storage, either of which a reward box adds to.
	static int Wealth()
	{
		// One sum is enough, since the test only asks that it grew, whichever kind of reward a box
		// gave.
		return Game.BankAccount.GetAmount(ToyBoxCurrency.Coins) + new[] { "coin_magnet", "forward_boost", "shield" }
			.Sum(id => Game.ToyBoxManager.GetStorageAmountForConsumableItem("consumable_" + id));
	}

	[Fact]
	public void MissionsAndStarsAreTheSameAfterARestart()
	{
		StartWithMissions();
		ClickOnMenu("button_new_game");
		FlyToResults();
		// The descriptions are captured after the flight, when slot 0 has already been replaced.
		string[] missions = Missions.CurrentActiveMissions.Select(m => m.GetLocalizedDescription()).ToArray();

		StartGame();
		Assert.Equal(missions, Missions.CurrentActiveMissions.Select(m => m.GetLocalizedDescription()));
		// The flight earned one star, and the displayed count has caught up with it.
		Assert.Equal(1, Missions.NumMissionStars);
		Assert.Equal(1, Missions.NumMissionStarsDisplay);
	}
}
