using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The flight jobs (issue 9), played from the main menu through the host's level scene.
public class FlightTests : GameTest
{
	[Fact]
	public void AFlightEndsInTheResultsAndReplayFliesAgain()
	{
		StartGame();
		NewGame();
		string screen = FlyToResults();
		int coins = Level.NumCoinsCollectedInLevel;
		Assert.Contains("panel_finished/labelCurrentDistance: " + Level.LastFlightDistance + "m\n", screen);
		Assert.Contains("panel_finished/labelTotalCoins: " + coins.ToString("000000") + "\n", screen);
		Assert.Contains("panel_finished/labelPlayerLevel: 1\n", screen);
		Assert.Equal(coins, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		Assert.Equal(Level.LastFlightDistanceFloat, GameController.Instance.CurrentPlayerLevelFlightMeters, 3);
		// The launch applied a mood to the sky and to the terrain it had set up.
		string mood = RenderSettings.skybox.name.Replace("sky_", "");
		Assert.All(Level.EndlessTerrain.AllTerrainParts, part => Assert.Equal("terrain_top_" + mood, part.transform.Find("terrain_top").renderer.sharedMaterial.name));

		// A parallax layer without a prefab is left out of the scrolling.
		Level.parallaxLayers.Add(new ParallaxLayer { name = "no_prefab" });
		Replay();
		FlyToResults();
		Assert.Empty(EngineHost.Errors);
		Assert.Equal(coins + Level.NumCoinsCollectedInLevel, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));

		// After the tree and a new game from the main menu, the results are the new flight's own.
		ClickUntilLeaving("LevelStateFinished", "button_tree");
		NewGame();
		screen = FlyToResults();
		Assert.Contains("panel_finished/labelCurrentDistance: " + Level.LastFlightDistance + "m\n", screen);
	}

	[Fact]
	public void AfterAFlightWithoutCoinsTheResultsCountTheNextFlightsCoins()
	{
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();
		FlyToResults();
		Assert.Equal(0, Level.NumCoinsCollectedInLevel);
		Replay();
		FlyWithoutGeneratedItems();
		Place("coin");
		Assert.Contains("panel_finished/labelCoins: 0001\n", FlyToResults());
		// the coin rain sound ends with the count
		Assert.False(AudioController.IsPlaying("sound_coin_rain"));
	}

	[Fact]
	public void EveryItemKindDoesItsPartAndHazardsEndTheFlightUnlessShielded()
	{
		StartGame();
		GameController.Instance.BankAccount.Collect(ToyBoxCurrency.Coins, 1000);
		ClickOnMenu("button_new_game");
		Run("click button_consumable_shield");
		FlyWithoutGeneratedItems();
		LemmingBaseBehavior lemming = Level.GameCharacter;
		Assert.True(Level.IsShieldActive);
		Place("tnt_crate");
		WaitFor(() => !Level.IsShieldActive, 1f);
		Assert.True(lemming.IsInControl);

		Place("accelerator_pad");
		WaitFor(() => lemming.RBody.velocity.x > 25f, 0.5f);
		// A faster lemming keeps its speed and the pad its configured exit velocity.
		JumpPad jumpPad = Place("jumppad_simple").GetComponent<JumpPad>();
		WaitFor(() => jumpPad.animation.isPlaying, 0.5f);
		Assert.True(lemming.RBody.velocity.x > 25f);
		Assert.Equal(new Vector3(10f, 10f, 0f), jumpPad.lemmingExitVelocity);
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

		Replay();
		FlyWithoutGeneratedItems();
		Place("ground_accelerator");
		WaitFor(() => Level.GameCharacter.RBody.velocity.x > 25f, 0.5f);
		Place("poison_cloud");
		WaitFor(() => Level.GameCharacter.IsPoisoned, 1f);
		FlyToResults();
		Replay();
		FlyWithoutGeneratedItems();
		Place("tnt_crate");
		WaitFor(() => Level.GameCharacter.IsBurning, 1f);
		FlyToResults();
	}

	[Fact]
	public void ASectionWithNoItemLeftToPlaceEndsTheItemGeneration()
	{
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();
		Level.ItemGenerator.levelSectionDefinitionEddington[0].itemConfigPool.ItemConfigurations.Clear();
		// The generation runs its first step at once: it gives up instead of spinning.
		System.Threading.Thread generation = new System.Threading.Thread(() => Level.ItemGenerator.GenerateItemsStart()) { IsBackground = true };
		generation.Start();
		Assert.True(generation.Join(10000));
		Assert.Empty(Level.ItemGenerator.AllGeneratedItems);
	}

	[Fact]
	public void SteeringWithTheStickOrOBurnsFuelFasterAndClimbs()
	{
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();
		LemmingBaseBehavior lemming = Level.GameCharacter;
		float fuel = lemming.LemmingFuel;
		float fallSpeed = lemming.RBody.velocity.y;
		Run("wait 0.5");
		float idleBurn = fuel - lemming.LemmingFuel;
		fallSpeed -= lemming.RBody.velocity.y;

		fuel = lemming.LemmingFuel;
		float climbSpeed = lemming.RBody.velocity.y;
		Run("axis LY 1", "wait 0.5");
		climbSpeed = lemming.RBody.velocity.y - climbSpeed;
		Assert.True(fuel - lemming.LemmingFuel > 2f * idleBurn);
		Assert.True(fallSpeed > 0f && climbSpeed > 0f);

		// O is gas too, and does not press the pause button.
		fuel = lemming.LemmingFuel;
		Run("axis LY 0", "hold BUTTON_O", "wait 0.5", "release BUTTON_O");
		Assert.Equal("LevelStateFlight", CurrentLevelState());
		Assert.True(fuel - lemming.LemmingFuel > 2f * idleBurn);
	}

	[Fact]
	public void ThePauseScreenResumesRestartsAndLeavesAndASystemPauseStopsTheFlight()
	{
		StartGame();
		NewGame();
		Run("click button_pause");
		Assert.Equal("LevelStatePaused", CurrentLevelState());
		Vector3 at = Level.GameCharacter.transform.position;
		Run("wait 1");
		Assert.Equal(at, Level.GameCharacter.transform.position);
		Run("click button_resume", "wait 0.5");
		Assert.Equal("LevelStateFlight", CurrentLevelState());
		Assert.NotEqual(at, Level.GameCharacter.transform.position);

		Run("pause");
		Assert.Equal("LevelStatePaused", CurrentLevelState());
		Run("resume", "click button_new_game");
		Assert.Equal("LevelStateLaunch", CurrentLevelState());
		Assert.Equal(LemmingBaseBehavior.State.ON_CATAPULT, Level.GameCharacter.GetState());
		WaitFor(() => CurrentLevelState() == "LevelStateFlight");

		Run("pause", "click button_tree");
		Assert.Equal("LevelStateMenuMain", CurrentLevelState());
		Assert.Equal(1f, Time.timeScale, 3);
	}

	[Fact]
	public void TheTutorialHintPausesTheFlightOnceAndNotAfterARestart()
	{
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();  // no hazard ends the flight before the fuel runs low
		// A hint of another lesson first, which shows no fuel bar.
		LessonGenericAtPosition ahead = new LessonGenericAtPosition { lessonId = "Ahead", lessonPositionTransform = new GameObject("ahead").transform };
		ahead.lessonPositionTransform.position = Level.GameCharacter.transform.position + Vector3.right * 5f;
		Assert.True(ahead.CheckShowLesson());
		Level.LevelFsmSystem.ChangeState("LevelStateTutorialPaused", ahead);
		Assert.Null(GameObject.Find("panel_tutorial_paused/fuelBar"));
		ClickUntilLeaving("LevelStateTutorialPaused", "button_resume");
		WaitFor(() => CurrentLevelState() == "LevelStateTutorialPaused", 60f);
		Assert.True(Time.timeScale < 0.1f);
		Assert.NotNull(GameObject.Find("panel_tutorial_paused/fuelBar"));
		ClickUntilLeaving("LevelStateTutorialPaused", "button_resume");
		Assert.Equal("LevelStateFlight", CurrentLevelState());
		FlyToResults();
		Assert.Equal(0, tutorialPauses);

		StartGame();
		NewGame();
		FlyToResults();
		Assert.Equal(0, tutorialPauses);
	}

	[Fact]
	public void TheRewardBoxesAfterALevelUpCreditWhatTheyShow()
	{
		PlayerPrefs.SetFloat(PlayerPrefsKeys.playerCurrentLevelFlightDistance, 3999f);
		PlayerPrefs.Save();
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();  // a hazard as the first item could end the flight short of a metre
		FlyToResults();
		Assert.Equal("LevelStateRewardBoxes", CurrentLevelState());
		Assert.Equal(2, GameController.Instance.PlayerLevel);
		Assert.Contains("elementsLevelUp/labelPlayerLevel: Level 2 reached!\n", Run("screen"));
		ToyBoxManager toyBox = GameController.Instance.ToyBoxManager;
		string[] consumables = { "consumable_coin_magnet", "consumable_forward_boost", "consumable_shield" };
		int coins = GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins);
		int stored = consumables.Sum(id => toyBox.GetStorageAmountForConsumableItem(id));

		Run("click reward_left", "click reward_left", "click reward_left", "click reward_right", "click reward_right", "click reward_right");
		string[] shown = Run("screen").Split('\n').Where(line => line.Contains("/labelAmount")).ToArray();
		Assert.Equal(2, shown.Length);
		int shownCoins = shown.Where(line => line.Contains("labelAmountCoins")).Sum(line => int.Parse(line.Substring(line.LastIndexOf(' ') + 1)));
		int shownConsumables = shown.Where(line => line.Contains("labelAmountConsumables")).Sum(line => int.Parse(line.Substring(line.LastIndexOf('x') + 1)));
		Assert.Equal(coins + shownCoins, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		Assert.Equal(stored + shownConsumables, consumables.Sum(id => toyBox.GetStorageAmountForConsumableItem(id)));
		WaitFor(() => CurrentLevelState() == "LevelStateFinished", 5f);
	}

	[Fact]
	public void TheRunAndTheGameStatsReachTheServer()
	{
		GameServer server = OwnServer();
		StartGame();
		NewGame();
		FlyToResults();
		WaitFor(() => server.Data.Runs.Count == 1);
		GameServer.Run run = server.Data.Runs[0];
		Assert.Equal("Tester", run.Player);
		Assert.Equal(Level.LastFlightDistanceFloat, run.Meters, 2);
		Assert.Equal(Level.NumCoinsCollectedInLevel, run.CoinsCollected);
		Assert.Equal(Level.GameCharacter.IsDead, run.Dead);

		// The stats go up once more than 50 events are stored, or at once when the reward boxes are
		// left.
		for (int flight = 0; server.Data.Stats.Count == 0; flight++)
		{
			Assert.True(flight < 15);
			Replay();
			FlyToResults();
			ClickUntilLeaving("LevelStateRewardBoxes", "reward_left", "reward_right");
			Run("wait 1");
		}
		Assert.Contains(server.Data.Stats, e => e.Player == "Tester" && e.Action == "RunStart");
	}

	[Fact]
	public void ANewBestSubmitsItsGhostAndTheNextFlightOnThatSeedPlaysItBack()
	{
		GameServer server = OwnServer();
		StartGame("Ace");
		NewGame();
		FlyWithoutGeneratedItems();  // no hazard ends either flight before its ghost is there
		int seed = Level.EndlessTerrain.CurrentSeed;
		FlyToResults();
		WaitFor(() => server.Data.Ghosts.Count == 1);
		Assert.Equal(seed, server.Data.Ghosts[0].TerrainSeed);
		Assert.Equal(Level.LastFlightDistanceFloat, server.Data.Ghosts[0].Meters, 2);
		Assert.Equal(Level.LastFlightDistanceFloat, GameController.Instance.GetPreviousLongestFlight(seed), 3);

		// Another player on this device, whose culture writes decimal commas: each launch seeds the
		// terrain from the clock's millisecond, so launch in a millisecond that gives that seed until
		// it is that seed.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		StartGame("Bee");
		ClickOnMenu("button_new_game");
		for (int launch = 0; Level.EndlessTerrain.CurrentSeed != seed; launch++)
		{
			Assert.True(launch < 20);
			WaitFor(() => CurrentLevelState() == "LevelStateFlight");
			while (new System.Random(DateTime.Now.Millisecond).Next(EndlessTerrain.MaxSeed) != seed) { }
			Run("pause", "click button_new_game");
		}
		FlyWithoutGeneratedItems();
		Assert.Contains("ghosts/ghost_lemming(Clone)/labelGhostName: Ace\n", WaitForScreen("labelGhostName: Ace"));
		// The ghost flies on the path it was submitted with: between two of its frames.
		float[] n = Array.ConvertAll(server.Data.Ghosts[0].GhostData.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, CultureInfo.InvariantCulture));
		Transform ghost = GameObject.Find("ghosts/ghost_lemming(Clone)").transform;
		WaitFor(() => Enumerable.Range(0, n.Length / 8 - 1).Any(i =>
		{
			float t = n[i * 8 + 8] == n[i * 8] ? 0f : (ghost.position.x - n[i * 8]) / (n[i * 8 + 8] - n[i * 8]);
			return t >= 0f && t <= 1f && Math.Abs(n[i * 8 + 1] + t * (n[i * 8 + 9] - n[i * 8 + 1]) - ghost.position.y) < 0.01f;
		}));
	}

	[Fact]
	public void OtherPlayersScoreBalloonsComeUpInFlight()
	{
		GameServer server = OwnServer();
		server.Data.Runs.Add(new GameServer.Run { Udid = "other", Player = "Ann", Meters = 60.5, CoinsCollected = 3 });
		StartGame();
		NewGame();
		FlyWithoutGeneratedItems();
		Assert.Contains("balloon_60.5_Ann/labelPlayerName: Ann\n60m\n", WaitForScreen("labelPlayerName: Ann"));
	}

	// Places the level's item of that name where the lemming is (plus the offset), as the item
	// generator places it.
	GameObject Place(string name, Vector3 offset = default(Vector3))
	{
		ItemGenerator generator = Level.ItemGenerator;
		GameObject shaped = generator.ItemGenerationMethod.InstantiateShapedItem(generator.itemPrefabs.Find(prefab => prefab.name == name),
			generator.shapePrefabs[0], name, Level.GameCharacter.transform.position + offset, false, false);
		return shaped.transform.GetChild(0).gameObject;
	}

	void Replay()
	{
		ClickUntilLeaving("LevelStateFinished", "button_replay");
		Assert.Equal("LevelStateLaunch", CurrentLevelState());
	}
}
