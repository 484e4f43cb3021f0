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

	[Fact]
	public void EveryItemKindDoesItsPartAndHazardsEndTheFlightUnlessShielded()
	{
		StartGame();
		GameController.Instance.BankAccount.Collect(ToyBoxCurrency.Coins, 1000);
		WaitFor(() => CurrentLevelState() != "LevelStateMenuMain" || Run("click button_new_game") == null);
		Run("click button_consumable_shield");
		FlyWithoutGeneratedItems();
		LemmingBaseBehavior lemming = Level.GameCharacter;
		Assert.True(Level.IsShieldActive);
		Place("tnt_crate");
		WaitFor(() => !Level.IsShieldActive, 1f);
		Assert.True(lemming.IsInControl);

		Place("accelerator_pad");
		WaitFor(() => lemming.RBody.velocity.x > 25f, 0.5f);
		int coins = Level.NumCoinsCollectedInLevel;
		Place("coin");
		Place("coin_falling");
		CoinMagnetBubbleScript bubble = Place("coin_bubble").GetComponent<CoinMagnetBubbleScript>();
		WaitFor(() => !bubble.enabled, 1f);
		Assert.Equal(coins + 2 + (bubble.HasCoin ? 1 : 0), Level.NumCoinsCollectedInLevel);
		coins = Level.NumCoinsCollectedInLevel;
		Place("coin_crate");
		WaitFor(() => Level.NumCoinsCollectedInLevel > coins, 1f);

		// Hit the balloon: the crate falls and breaks on the terrain.
		CoinCrate hanging = Place("balloon_crate", new Vector3(0f, -3f, 0f)).GetComponent<CoinCrate>();
		WaitFor(() => !hanging.balloon.renderer.enabled, 1f);
		WaitFor(() => !hanging.enabled, 5f);

		Place("trap_spikes");
		WaitFor(() => lemming.IsDead, 1f);
		FlyToResults();

		Run("click button_replay");
		FlyWithoutGeneratedItems();
		Place("ground_accelerator");
		WaitFor(() => Level.GameCharacter.RBody.velocity.x > 25f, 0.5f);
		Place("poison_cloud");
		WaitFor(() => Level.GameCharacter.IsPoisoned, 1f);
		FlyToResults();
		Run("click button_replay");
		FlyWithoutGeneratedItems();
		Place("tnt_crate");
		WaitFor(() => Level.GameCharacter.IsBurning, 1f);
		FlyToResults();
	}

	// Into the flight, with the generated items taken away so that the test's own come one at a time.
	void FlyWithoutGeneratedItems()
	{
		WaitFor(() => CurrentLevelState() == "LevelStateFlight");
		Level.ItemGenerator.GenerateItemsStop();
		Level.ItemGenerator.RemoveAllGeneratedItems();
	}

	// Places the level's item of that name where the lemming is (plus the offset), as the item generator places it.
	GameObject Place(string name, Vector3 offset = default(Vector3))
	{
		ItemGenerator generator = Level.ItemGenerator;
		GameObject shaped = generator.ItemGenerationMethod.InstantiateShapedItem(generator.itemPrefabs.Find(prefab => prefab.name == name),
			generator.shapePrefabs[0], name, Level.GameCharacter.transform.position + offset, false, false);
		return shaped.transform.GetChild(0).gameObject;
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
