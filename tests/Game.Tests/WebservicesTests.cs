/*
 * Runs the game against a test server and checks each job it runs there, seen from the player's
 * side: news, reward tables and shop products, signature checks, stats uploads, translation
 * updates, highscores, and the error paths when the server is down. OwnServer gives a test a
 * server whose data directory can be edited before the game starts. CapturingLog redirects console
 * output and waits until each listed request has logged a failure. RewardTable reads the reward
 * box's private static tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ClockStone.InAppStore;
using UnityEngine;
using Xunit;

// The jobs the game runs against its server (issue 6), started and driven as the player does.
public class WebservicesTests : GameTest
{
	[Fact]
	public void NewsPopsUpOnTheMainMenuOncePerNewsId()
	{
		StartGame();
		Assert.Contains("/labelText: Fly as far as you can!\n", WaitForScreen("/labelTitle: Welcome\n"));

		// On the second start the news is fetched again but has the same id, so no popup appears
		// within two seconds.
		StartGame();
		WaitFor(() => GameController.Instance.LatestGameNews != null);
		Assert.DoesNotContain("popup", Run("wait 2", "screen"));
	}

	[Fact]
	public void RewardTablesAndShopProductsComeFromTheServer()
	{
		StartGame();
		// This waits for three separate downloads: the reward tables, the products and the
		// localized price.
		WaitFor(() => GameController.Instance.LatestRewardProbabilities != null && GameController.Instance.ToyBoxManager.IAPProductsReady
			&& Loca.Exists("IAP.CoinsLarge.Price"));
		// Each table holds one entry per weighted outcome, so a value listed twice is drawn twice
		// as often; here it is three Coins to one Consumables.
		Assert.Equal(new[] { 1, 1, 1, 2 }, RewardTable<int>("consumableAmountsProbability"));
		Assert.Equal(new[] { 25, 50, 100, 100, 250 }, RewardTable<int>("coinAmountsProbability"));
		Assert.Equal("Coins Coins Coins Consumables", string.Join(" ", RewardTable<NGUIRewardBox.RewardTypeEnum>("rewardTypesProbability")));
		Assert.True(InAppStore.GetProduct("coins_large").consumable);

		ClickOnMenu("button_shop");
		Run("click button_coins");
		// The coins page lists exactly two products, the second priced at 3.99, with no third row.
		string screen = WaitForScreen("item_01_closed/labelTitle: 5000 Coins\n");
		Assert.Contains("item_00_closed/labelTitle: 1000 Coins\n", screen);
		Assert.Contains("item_01_closed/labelButtonAmount: 3.99\n", screen);
		Assert.DoesNotContain("item_02", screen);
	}

	[Fact]
	public void RewardTablesAndProductsSignedWithAnotherKeyAreRejected()
	{
		GameServer server = OwnServer();
		// Both keys in the server config are replaced, so the product and reward table replies
		// fail their signature check.
		File.WriteAllText(Path.Combine(server.DataDir, "config.json"), "{\"ProductsKey\":\"forged\",\"RewardProbabilitiesKey\":\"forged\"}");
		string log = CapturingLog(() =>
		{
			StartGame();
			WaitFor(() => GameController.Instance.ToyBoxManager != null && Loca.Exists("IAP.CoinsLarge.Price"));
		}, "/products.php", "/reward_probabilities.php");
		Assert.Matches(@"/products\.php failed: " + WSErrorCodes.StatusCryptoError, log);
		// This request's path may carry a query string before the failure text, hence \S* in the
		// pattern.
		Assert.Matches(@"/reward_probabilities\.php\S* failed: " + WSErrorCodes.StatusCryptoError, log);
		// With both replies rejected, the store has no products and the reward table has the same
		// order as when the server is down.
		Assert.False(GameController.Instance.ToyBoxManager.IAPProductsReady);
		Assert.Null(InAppStore.GetProduct("coins_large"));
		Assert.Equal("Consumables Coins Coins Coins Coins", string.Join(" ", RewardTable<NGUIRewardBox.RewardTypeEnum>("rewardTypesProbability")));
	}

	[Fact]
	public void StatsAreKeptThroughARefusedUploadAndAQuitDuringOne()
	{
		GameServer server = OwnServer();
		string config = Path.Combine(server.DataDir, "config.json"), keys = File.ReadAllText(config);
		// The saved config text is kept so it can be restored after the refused upload.
		File.WriteAllText(config, keys.Replace("GAME_STATS_PEPPER_PLACEHOLDER", "forged"));
		StartGame();
		GameStatsManager.Instance.AddEvent("Refused.Once", 7);
		CapturingLog(() => GameStatsManager.Instance.UploadStats(true), "/gs.php");

		File.WriteAllText(config, keys);
		// After the config is restored, the event from the refused upload reaches the server, so
		// it was kept.
		GameStatsManager.Instance.UploadStats(true);
		WaitFor(() => server.Data.Stats.Count > 0);
		Assert.Contains(server.Data.Stats, e => e.Action == "Refused.Once" && e.Value == 7);

		// A quit while an upload runs keeps the events added meanwhile for the next start.
		GameStatsManager.Instance.UploadStats(true);
		GameStatsManager.Instance.AddEvent("During.Upload", 3);
		// The quit also records a GameQuit event, and it is found after the restart next to the
		// one still pending.
		EngineHost.Quit();
		StartGame();
		Assert.Contains(GameStatsManager.Instance.Events, e => e.Action == "During.Upload");
		Assert.Contains(GameStatsManager.Instance.Events, e => e.Action == "GameQuit");
	}

	[Fact]
	public void NewerTranslationsAreDownloadedAppliedAndUsedAfterARestart()
	{
		GameServer server = OwnServer();
		// Two keys are appended to the English translations, and the server lists the file as
		// version 2.
		File.AppendAllText(Path.Combine(server.DataDir, "files", "translations_english.txt"), "\nPopup.Option.Ok=Roger\nMainMenu.MiniGame.Push=Launch me!\n");
		File.WriteAllText(Path.Combine(server.DataDir, "loca.json"), "[{\"LanguageId\":\"english\",\"Version\":2,\"File\":\"translations_english.txt\"}]");
		StartGame(null);
		WaitForScreen("/labelTitle: Enter your name\n");
		// Version 2 is stored before the name is confirmed, so the following news popup uses its
		// OK text.
		WaitFor(() => PlayerPrefs.GetInt("loca_version") == 2);
		Run("type Ace", "click button_ok");
		Assert.Contains("/labelTitle: Welcome\n", WaitForScreen("/labelButtonOk: Roger\n"));

		// The server is stopped before the restart, so the sign's text must come from the
		// translations stored earlier.
		server.Stop();
		StartGame();
		Assert.Equal("Launch me!", GameObject.Find("minigame_score_sign").GetComponent<TextMesh>().text);
	}

	/// <summary>
	/// Only successful submit replies are counted; an error is not.
	/// </summary>
	class SubmitReplies : IWebserviceResponseHandler<WSResponseScoresSubmitRun>
	{
		public int Count;
		public void OnWebserviceResponse(WSResponseScoresSubmitRun validResponse) { Count++; }
		public void OnWebserviceError(WSResponseScoresSubmitRun errorResponse) { }
	}

	[Fact]
	public void SubmittedRunsShowInTheHighscoresWithTheOwnRowBold()
	{
		OwnServer();
		StartGame();
		SubmitReplies replies = new SubmitReplies();
		// Tester submits twice. Tester's row shows one landing and one death, and Bob's single run
		// with the flag true shows one death and no landings.
		foreach (var run in new[] { ("Ann", 7, 900.4f, false), ("Tester", 3, 512.7f, false), ("Bob", 2, 300f, true), ("Tester", 3, 100f, true), ("Cid", 1, 150f, false) })
			Webservices.Instance.SendRequest(new WSRequestScoresSubmitRun(run.Item1, run.Item2, run.Item3, 10f, 5, run.Item4, "", "section", "", DraroviaGlobals.ClientVersion), replies);
		WaitFor(() => replies.Count == 5);

		ClickOnMenu("button_highscores");
		string screen = WaitForScreen("highscore_top_1/labelName: Ann\n");
		// Distances show as whole metres: 900.4 reads 900 and 512.7 reads 512.
		foreach (string label in new[] { "top_1/labelLVL: Lvl 7", "top_1/labelDistance: 900", "top_2/labelName: Tester", "top_2/labelDistance: 512",
			"top_2/labelLandings: 1", "top_2/labelDeaths: 1", "top_3/labelName: Bob", "top_3/labelLandings: -", "top_3/labelDeaths: 1" })
			Assert.Contains("highscore_" + label + "\n", screen);
		// The text after the 15-character highscore_line_ prefix is listed in row order. Tester's
		// row is the only bold one, and Tester appears once for two runs.
		Assert.Equal(new[] { "regular(Clone)/labelName: Ann", "bold(Clone)/labelName: Tester", "regular(Clone)/labelName: Bob", "regular(Clone)/labelName: Cid" },
			screen.Split('\n').Where(l => l.Contains("(Clone)/labelName")).Select(l => l.Substring(l.IndexOf("highscore_line_") + 15)));

		Run("click button_back");
		Assert.Equal("LevelStateMenuMain", CurrentLevelState());
	}

	[Fact]
	public void ScoreRepliesWithoutTheirListReadAsEmpty()
	{
		// A reply without its list field gives empty lists, while the other fields are still read.
		Hashtable reply = (Hashtable)MiniJSON.jsonDecode("{\"State\":0,\"Message\":\"\",\"NrPlayers\":4,\"SortBy\":\"meters\"}");
		WSResponseScoresGetRun scores = new WSResponseScoresGetRun();
		scores.InitializeFromJSONHashtable(reply);
		Assert.Empty(scores.Highscores);
		Assert.Equal(4, scores.NrPlayers);
		Assert.Equal("meters", scores.SortBy);
		WSResponseScoreIndicators indicators = new WSResponseScoreIndicators();
		indicators.InitializeFromJSONHashtable(reply);
		Assert.Empty(indicators.ScoreIndicators);
	}

	[Fact]
	public void WithTheServerStoppedEveryJobEndsInItsErrorPathAndTheMenuGoesOn()
	{
		// The server is stopped before the game starts, so every request fails.
		OwnServer().Stop();
		string log = CapturingLog(() =>
		{
			StartGame();
			ClickOnMenu("button_highscores");
		}, "/products.php", "/loca.php", "/game_news.php", "/reward_probabilities.php", "/scores_run_get.php");
		Assert.Contains("Unable to download products", log);
		Assert.Contains("Failed to download loca update information.", log);
		Assert.Equal("Consumables Coins Coins Coins Coins", string.Join(" ", RewardTable<NGUIRewardBox.RewardTypeEnum>("rewardTypesProbability")));
		// A translation key with no loaded text comes back as the key itself.
		Assert.Equal("IAP.CoinsSmall.Title", Loca.Get("IAP.CoinsSmall.Title"));

		string screen = Run("screen");
		// The highscores show a dash and no rows, and back returns to the menu without any error
		// popup.
		Assert.Contains("highscore_top_1/labelName: -\n", screen);
		Assert.DoesNotContain("(Clone)/labelName", screen);
		screen = Run("click button_back", "wait 2", "screen");
		Assert.Contains("state level_state: LevelStateMenuMain\n", screen);
		Assert.DoesNotContain("popup", screen);
		ClickOnMenu("button_new_game");
		Assert.Equal("LevelStateLaunch", CurrentLevelState());
	}

	// Runs the game with its log captured until each of the requests has failed; returns the log.
	string CapturingLog(Action run, params string[] failedRequests)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			run();
			// Each request must appear on one line together with " failed: ", and the whole log is
			// split again on every poll.
			WaitFor(() => failedRequests.All(job => log.ToString().Split('\n').Any(line => line.Contains(job) && line.Contains(" failed: "))));
		}
		finally
		{
			// Console output is restored even when the run or the wait throws.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	// The reward box's weighted tables (private to the game).
	static List<T> RewardTable<T>(string name)
	{
		// The field is private and static, so it is read by reflection with a null target.
		return (List<T>)typeof(NGUIRewardBox).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}
}
