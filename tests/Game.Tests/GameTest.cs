using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh GAME_DATA_DIR, the engine reset, and the game started through the host's
// builders against one game server stand-in running in-process on a free loopback port.
public abstract class GameTest : IDisposable
{
	static GameServer server;
	GameServer ownServer;
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected static GameServer Server
	{
		get
		{
			if (server == null)
			{
				server = new GameServer();
				server.Start(0, Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N")));
				// Warmed up once: frames outrun real time, and a cold first answer could pass the
				// game's request timeout.
				new System.Net.Http.HttpClient().GetStringAsync(server.BaseUrl + "/game_news.php").Wait();
			}
			return server;
		}
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("WEBSERVICES_BASE_URL", Server.BaseUrl);
		// A test may play on a device whose culture is another.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.Reset();
		ResetGameStatics();
	}

	// Starts the game (again, on the same data folder) and runs it to the main menu; a player name
	// skips the name popup.
	protected void StartGame(string playerName = "Tester")
	{
		EngineHost.Reset();
		ResetGameStatics();
		if (playerName != null)
			PlayerPrefs.SetString(PlayerPrefsKeys.playerNickname, playerName);
		HostCommands.Start();
		WaitFor(() => CurrentLevelState() == "LevelStateMenuMain");
	}

	// A start is a new process: the game's static fields get back the values they had after its
	// static constructors ran.
	static Dictionary<FieldInfo, object> initialStatics;

	static void ResetGameStatics()
	{
		if (initialStatics == null)
		{
			Type[] types = Array.FindAll(typeof(GameController).Assembly.GetTypes(), t => !t.ContainsGenericParameters);
			foreach (Type type in types)
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in types)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly) initialStatics[field] = field.GetValue(null);
		}
		// Collections are copied: the game fills some of them in place.
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
			field.Key.SetValue(null, field.Value is Array ? ((Array)field.Value).Clone()
				: field.Value is ICollection ? Activator.CreateInstance(field.Value.GetType(), field.Value) : field.Value);
	}

	// A server of the test's own on a copy of the shipped data (dataDir/server), used by the game
	// from now on.
	protected GameServer OwnServer()
	{
		ownServer = new GameServer();
		ownServer.Start(0, Path.Combine(dataDir, "server"));
		Environment.SetEnvironmentVariable("WEBSERVICES_BASE_URL", ownServer.BaseUrl);
		return ownServer;
	}

	protected string Run(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string command in commands)
			output.Append(HostCommands.Execute(command));
		return output.ToString();
	}

	// Runs frames until the condition holds; fails after the given seconds of game time.
	protected void WaitFor(Func<bool> condition, float seconds = 20f)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < seconds * 60f, "condition not met in time");
			EngineHost.RunFrame();
			// frames outrun real time: give the server time to answer before a request times out
			Thread.Sleep(1);
		}
	}

	// Runs frames until the screen shows the text; returns that screen.
	protected string WaitForScreen(string text)
	{
		string screen = null;
		WaitFor(() => (screen = HostCommands.Screen()).Contains(text));
		return screen;
	}

	protected static string CurrentLevelState()
	{
		GameObject fsm = GameObject.Find("/level_state");
		return fsm == null ? null : fsm.GetComponent<FSMSystem>().CurrentStateName;
	}

	protected static LevelController Level { get { return GameController.Instance.LevelController; } }

	// Clicks the buttons until the level leaves that state: the main menu and the results screen
	// ignore clicks while a popup shows, the tutorial hint for its first moments.
	protected void ClickUntilLeaving(string state, params string[] buttons)
	{
		WaitFor(() =>
		{
			if (CurrentLevelState() == state) Run(Array.ConvertAll(buttons, button => "click " + button));
			return CurrentLevelState() != state;
		});
	}

	// The main menu ignores clicks while a popup shows and for a second after.
	protected void ClickOnMenu(string button)
	{
		ClickUntilLeaving("LevelStateMenuMain", button);
	}

	// From the main menu into the flight.
	protected void NewGame()
	{
		ClickOnMenu("button_new_game");
		WaitFor(() => CurrentLevelState() == "LevelStateFlight");
	}

	// Into the flight, with the generated items taken away: no hazard ends it early, and a test's
	// own items come one at a time.
	protected void FlyWithoutGeneratedItems()
	{
		WaitFor(() => CurrentLevelState() == "LevelStateFlight");
		Level.ItemGenerator.GenerateItemsStop();
		Level.ItemGenerator.RemoveAllGeneratedItems();
	}

	protected int tutorialPauses;
	bool inHint;

	// Flies on until the results have counted up or the reward boxes show, resuming the tutorial hint
	// (counted); returns that screen.
	protected string FlyToResults()
	{
		WaitFor(() =>
		{
			bool hint = CurrentLevelState() == "LevelStateTutorialPaused";
			if (hint && !inHint) tutorialPauses++;
			if (inHint = hint) Run("click button_resume");
			return CurrentLevelState() == "LevelStateRewardBoxes" || CurrentLevelState() == "LevelStateFinished";
		}, 600f);
		// The results start counting on their first frame; until then they show the last flight's end.
		Run("wait 0.02");
		WaitFor(() => CurrentLevelState() != "LevelStateFinished"
			|| GameObject.Find("/finished_state").GetComponent<FSMSystem>().CurrentStateName == "FinishedStateIdleFinish", 60f);
		return Run("screen");
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (ownServer != null) ownServer.Stop();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}

// Playing as the player does: the menu, the toy box's pages and rows, its messages, and flights to
// the results.
public abstract class PlayingTest : GameTest
{
	protected static GameController Game { get { return GameController.Instance; } }

	// Starts the game to the main menu with the given coins and the server's news dismissed.
	protected void StartPlaying(int coins = 0)
	{
		StartGame();
		WaitForScreen("/labelTitle: Welcome\n");
		Dismiss();
		Game.BankAccount.Collect(ToyBoxCurrency.Coins, coins);
	}

	// Presses a button of the open row; returns the toy box's message and dismisses it.
	protected string Press(string button)
	{
		string message = Run("click " + button, "screen").Split("labelText: ").Last();
		Dismiss();
		return message.Substring(0, message.IndexOf("\nlabel"));
	}

	// A popup counts as shown from its first frame on: a click before that would leave the count
	// set.
	protected void Dismiss()
	{
		Run("wait 0.05", "click button_ok");
		WaitFor(() => !AbstractPopup.PopupVisible);
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}
}
