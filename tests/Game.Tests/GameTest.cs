using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh GAME_DATA_DIR, the engine reset, and the game started through the host's builders against one
// game server stand-in running in-process on a free loopback port.
public abstract class GameTest : IDisposable
{
	static GameServer server;
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected static GameServer Server
	{
		get
		{
			if (server == null)
			{
				server = new GameServer();
				server.Start(0, Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N")));
			}
			return server;
		}
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("WEBSERVICES_BASE_URL", Server.BaseUrl);
		EngineHost.Reset();
	}

	// Starts the game (again, on the same data folder) and runs it to the main menu; a player name skips the name popup.
	protected void StartGame(string playerName = "Tester")
	{
		EngineHost.Reset();
		if (playerName != null)
			PlayerPrefs.SetString(PlayerPrefsKeys.playerNickname, playerName);
		HostCommands.Start();
		WaitFor(() => CurrentLevelState() == "LevelStateMenuMain");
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
		}
	}

	protected static string CurrentLevelState()
	{
		GameObject fsm = GameObject.Find("/level_state");
		return fsm == null ? null : fsm.GetComponent<FSMSystem>().CurrentStateName;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
