using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests : PlayingTest
{
	// Pad presses; a menu takes input 0.1 real seconds after it opens.
	void Pad(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Thread.Sleep(120);
			Run("pad " + button);
		}
	}

	void FlyThenPause()
	{
		NewGame();
		Run("pause");
		Assert.Equal("LevelStatePaused", CurrentLevelState());
	}

	[Fact]
	public void NamePopupRefusesAnEmptyNameAndKeepsATypedOneAfterARestart()
	{
		StartGame(null);
		WaitForScreen("Enter your name");
		Run("click button_ok", "wait 1");
		Assert.Contains("Enter your name", HostCommands.Screen());
		Run("type Flyer", "click button_ok", "wait 1");
		Assert.DoesNotContain("Enter your name", HostCommands.Screen());

		StartGame(null);
		Run("wait 2");
		Assert.DoesNotContain("Enter your name", HostCommands.Screen());
		Assert.Equal("Flyer", GameController.Instance.PlayerName);

		// A name given in advance is kept and confirmed as it is.
		GameController.Instance.PopupHelper.ShowPopupTextInput(PopupHelper.OnPopupDummyCallback, "Name", "", "Flyer");
		Run("wait 0.1", "click button_ok");
		Assert.False(AbstractPopup.PopupVisible);
	}

	[Fact]
	public void OptionsOnThePauseAndResultsScreensChangeAndAreKeptAfterARestart()
	{
		StartPlaying();
		FlyThenPause();
		// The pad walks the pause screen's buttons, then the toggles below them.
		Pad("BUTTON_DPAD_DOWN", "BUTTON_DPAD_DOWN", "BUTTON_DPAD_DOWN", "BUTTON_O", "BUTTON_DPAD_DOWN", "BUTTON_O", "BUTTON_DPAD_DOWN", "BUTTON_O");
		Run("click button_resume");
		WaitFor(() => CurrentLevelState() == "LevelStateFinished" && !AbstractPopup.PopupVisible, 120f);
		// up from the first button wraps round to the music toggle
		Pad("BUTTON_DPAD_UP", "BUTTON_O");
		Assert.True(!Options.IsGhostEnabled && !Options.IsSoundEnabled && Options.IsMusicEnabled);

		// The pause screen after a restart shows ghost and sound off (their marks) and music on.
		StartGame();
		FlyThenPause();
		string screen = HostCommands.Screen();
		Assert.Contains("panel_options_ingame/labelToggleGhost", screen);
		Assert.Contains("panel_options_ingame/labelToggleSound", screen);
		Assert.DoesNotContain("panel_options_ingame/labelToggleMusic", screen);
	}

	[Fact]
	public void ThePadAloneRunsTheMenus()
	{
		// one flight short of the reward boxes
		PlayerPrefs.SetFloat(PlayerPrefsKeys.playerCurrentLevelFlightDistance, 3999f);
		StartGame(null);
		WaitForScreen("Enter your name");
		Run("type Flyer");
		Pad("BUTTON_O");
		WaitForScreen("Welcome");                   // the server's news
		Pad("BUTTON_A");
		Assert.False(AbstractPopup.PopupVisible);
		// the menu takes no buttons for a second after a popup
		Run("wait 1.5");

		Pad("BUTTON_DPAD_DOWN", "BUTTON_O");
		Assert.Equal("LevelStateViewHighscores", CurrentLevelState());
		Pad("BUTTON_A");
		Assert.Equal("LevelStateMenuMain", CurrentLevelState());
		Pad("BUTTON_DPAD_DOWN", "BUTTON_O");
		Assert.Equal("LevelStateToyBox", CurrentLevelState());
		Pad("BUTTON_A");
		Assert.Equal("LevelStateMenuMain", CurrentLevelState());
		Pad("BUTTON_DPAD_DOWN", "BUTTON_O");        // wraps round to the new game
		FlyWithoutGeneratedItems();                 // no hazard ends the flight short of a metre
		WaitFor(() =>
		{
			if (CurrentLevelState() == "LevelStateTutorialPaused") Pad("BUTTON_O");   // the hint's resume
			return CurrentLevelState() == "LevelStateRewardBoxes";
		}, 600f);
		WaitFor(() =>
		{
			Pad("BUTTON_O");
			NGUIRewardBox[] boxes = Object.FindObjectsOfType<NGUIRewardBox>();
			return boxes.Length == 2 && System.Array.TrueForAll(boxes, box => box.IsBoxOpen);
		});
		WaitFor(() => CurrentLevelState() == "LevelStateFinished");
		Pad("BUTTON_O");                            // the results screen's first button: a new game
		WaitFor(() => CurrentLevelState() == "LevelStateLaunch");
		Run("wait 0.1");
		// the coin magnet: taken from storage, or else off to the toy box
		Pad("BUTTON_U");
		Assert.True(CurrentLevelState() == "LevelStateToyBox" || GameObject.Find("button_consumable_coin_magnet").GetComponent<ConsumableButtonElements>().IsHighlighted);
	}

	[Fact]
	public void HomeDecorationShowsFromItsUnlockLevelAlsoAfterARestart()
	{
		// one flight short of level 2
		PlayerPrefs.SetFloat(PlayerPrefsKeys.playerCurrentLevelFlightDistance, 3999f);
		StartPlaying();
		Assert.Null(GameObject.Find("home_expansion_shed"));
		ClickOnMenu("button_new_game");
		FlyWithoutGeneratedItems();
		WaitFor(() => GameController.Instance.PlayerLevel == 2, 120f);
		Assert.NotNull(GameObject.Find("home_expansion_shed"));

		StartGame();
		Assert.NotNull(GameObject.Find("home_expansion_shed"));
	}
}
