/*
 * Plays the smash mini-game from the main menu's sigil: instructions, play, pause, game over, a
 * retry with a longer round, and back to a menu whose lights switch off at the next new game. It
 * then restarts the game to check that the first round's score shows on the menu's score sign.
 */
using UnityEngine;
using Xunit;

public class SmashTests : PlayingTest
{
	[Fact]
	public void MiniGameFromTheSigilToTheMenuSignAndBackToAWorkingMenu()
	{
		StartPlaying();
		Run("mouse minigame_sigil");
		WaitForScreen("state smash_state: SmashStateInstructions");
		// The short wait lets the instructions screen accept the pad press.
		Run("wait 0.2", "pad BUTTON_O");
		string screen = HostCommands.Screen();
		Assert.Contains("state smash_state: SmashStatePlaying", screen);
		Assert.DoesNotContain("button_start", screen);

		// Hit whichever critter is up: the score rises and so does the time left.
		ScoreController score = Object.FindObjectOfType<ScoreController>();
		float timeBefore = 0f;
		int hole = 0;
		// The holes are clicked in turn, 0 to 5 and round again, with the time read before each
		// click, until a hit scores.
		WaitFor(() => { timeBefore = score.CurrentSessionTime; Run("mouse hole_" + hole++ % 6); return score.Score > 0; });
		Assert.True(score.CurrentSessionTime > timeBefore);

		Run("pad BUTTON_O");
		float timePaused = score.CurrentSessionTime;
		screen = Run("wait 1", "screen");
		Assert.Contains("state smash_state: SmashStatePaused", screen);
		Assert.DoesNotContain("button_pause", screen);
		// The time left must not change during the paused second.
		Assert.Equal(timePaused, score.CurrentSessionTime);
		Run("pad BUTTON_O");
		WaitFor(() => score.IsGameOver(), 60f);
		screen = Run("screen");
		Assert.Contains("state smash_state: SmashStateFinished", screen);
		Assert.Contains("state_finished/labelScore: " + score.Score, screen);
		Assert.DoesNotContain("state_playing", screen);
		int highscore = score.Score;

		score.sessionTime = 125f;                   // a longer round: 2 minutes 5 seconds
		Run("pad BUTTON_O");                        // retry
		screen = Run("screen");
		Assert.Contains("state smash_state: SmashStatePlaying", screen);
		// 125 s shows on the timer label as 02:05.
		Assert.Contains("state_playing/labelTimeLeft: 02:05\n", screen);
		Run("pad BUTTON_O", "pad BUTTON_A");        // pause, then the menu
		WaitFor(() => CurrentLevelState() == "LevelStateMenuMain");
		MainMenu menu = GameObject.Find("/main_menu_scene").GetComponent<MainMenu>();
		// The menu's lights are on while the menu shows, and NewGame switches them off.
		Assert.True(menu.lightsMainMenu.activeSelf);
		NewGame();
		Assert.False(menu.lightsMainMenu.activeSelf);

		StartGame();
		// The sign shows the first round's score, kept across the restart.
		Assert.Equal(highscore.ToString(), GameObject.Find("minigame_score_sign").GetComponent<TextMesh>().text);
	}
}
