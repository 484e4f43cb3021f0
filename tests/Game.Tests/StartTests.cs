using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void GameStartsToTheMainMenuWithTheCoinBalance()
	{
		StartGame(null);
		string screen = Run("wait 1", "screen");
		Assert.Contains("state level_state: LevelStateMenuMain", screen);
		Assert.Contains("panel_menu_main/labelBankAccountCoins: 000000", screen);
	}
}
