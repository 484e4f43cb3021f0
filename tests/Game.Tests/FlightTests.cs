using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The flight jobs (issue 9), played from the main menu through the host's level scene.
public class FlightTests : GameTest
{
	static LevelController Level { get { return GameController.Instance.LevelController; } }

	[Fact]
	public void AFlightEndsInTheResultsAndReplayFliesAgain()
	{
		StartGame();
		NewGame();
		string screen = FlyToResults();
		int coins = Level.NumCoinsCollectedInLevel;
		Assert.True(Level.LastFlightDistance > 20);
		Assert.Contains("panel_finished/labelCurrentDistance: " + Level.LastFlightDistance + "m\n", screen);
		Assert.Contains("panel_finished/labelTotalCoins: " + coins.ToString("000000") + "\n", screen);
		Assert.Contains("panel_finished/labelPlayerLevel: 1\n", screen);
		Assert.Equal(coins, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		Assert.Equal(Level.LastFlightDistanceFloat, GameController.Instance.CurrentPlayerLevelFlightMeters, 3);

		Run("click button_replay");
		Assert.Equal("LevelStateLaunch", CurrentLevelState());
		FlyToResults();
		Assert.Equal(coins + Level.NumCoinsCollectedInLevel, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
	}

	// From the main menu (which ignores clicks while a popup shows) into the flight.
	void NewGame()
	{
		WaitFor(() => CurrentLevelState() != "LevelStateMenuMain" || Run("click button_new_game") == null);
		WaitFor(() => CurrentLevelState() == "LevelStateFlight");
	}

	// Flies on until the results have counted up, resuming the tutorial hint; returns the results screen.
	string FlyToResults()
	{
		WaitFor(() =>
		{
			if (CurrentLevelState() == "LevelStateTutorialPaused") Run("click button_resume");
			return CurrentLevelState() == "LevelStateFinished" && GameObject.Find("/finished_state").GetComponent<FSMSystem>().CurrentStateName == "FinishedStateIdleFinish";
		}, 600f);
		return Run("screen");
	}
}
