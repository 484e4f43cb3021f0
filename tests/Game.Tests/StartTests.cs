/*
 * Starts the game with a stored nickname and coin balance. It checks that the loading screen comes
 * first with its bar partly filled, then the menu scene with the level and game logic present,
 * both loading objects gone and the 1234 coins on the menu's label, padded to six digits.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheLoadingScreenLoadsTheMenuAndTheLevelWhichShowsTheStoredCoins()
	{
		PlayerPrefs.SetString(PlayerPrefsKeys.playerNickname, "Tester");
		PlayerPrefs.SetInt("ToyBox.Account.Coins", 1234);
		HostCommands.Start();
		Run("wait 0.05");
		Assert.Equal("catapult_loading_screen", Application.loadedLevelName);
		Assert.InRange(GameObject.Find("panel_loading_screen").GetComponent<PanelLoadingScreenElements>().loadingProgressBar.sliderValue, 0.01f, 0.75f);

		WaitFor(() => CurrentLevelState() == "LevelStateMenuMain");
		Assert.Equal("catapult_menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("/level_logic"));
		Assert.NotNull(GameObject.Find("/game_logic"));
		Assert.Null(GameObject.Find("/loading_screen"));
		// the menu's loading screen is hidden once the level is in
		Assert.Null(GameObject.Find("/UI Root (2D)"));
		Assert.Contains("panel_menu_main/labelBankAccountCoins: 001234\n", Run("screen"));
	}
}
