/*
 * Shows an online highscore table. Each OnEnter hides the two row prefabs and sends a score
 * request sorted by meters, with this panel as the response handler. A valid response is stored
 * and rendered; on error the last stored response is rendered again, so if none has arrived yet
 * nothing is built and an error is logged. Rendering fills the three podium entries by rank and
 * instantiates up to numHighscoreLines rows beneath them.
 */
using UnityEngine;


using System.Collections.Generic;


public class PanelViewHighscoresElements : AbstractPanelDeclarations, IWebserviceResponseHandler<WSResponseScoresGetRun>
{
	private const int numHighscoreLines = 7;

	public Transform highscoreEntriesParent;
	public NGUIHighscoreEntry highscoreLineRegularPrefab;
	public NGUIHighscoreEntry highscoreLineBoldPrefab;
	public NGUIHighscoreEntry highscoreTop1;
	public NGUIHighscoreEntry highscoreTop2;
	public NGUIHighscoreEntry highscoreTop3;

	private WSResponseScoresGetRun LatestScores { get; set; }

	private bool IsLoadingScores { get; set; }

	private List<NGUIHighscoreEntry> HighscoreEntries { get; set; }


	protected override void OnInitialize()
	{
		HighscoreEntries = new List<NGUIHighscoreEntry>();
		LatestScores = null;
		IsLoadingScores = false;

		highscoreTop1.SetEmptyContent();
		highscoreTop2.SetEmptyContent();
		highscoreTop3.SetEmptyContent();
	}


	protected override void OnEnter(object onEnterParams)
	{
		highscoreLineRegularPrefab.gameObject.SetActive(false);
		highscoreLineBoldPrefab.gameObject.SetActive(false);

		RequestHighscores();
	}


	private void CreateHighscoreEntriesFromResponse(WSResponseScoresGetRun scoresResponse)
	{
		if (scoresResponse == null)
		{
			log.Error(Logger.User.Fendario, "scoresResponse == null. Not creating highscores.");
			return;
		}
		if (scoresResponse.Highscores == null)
		{
			log.Error(Logger.User.Fendario, "scoresResponse.Highscores == null. Not creating highscores.");
			return;
		}
		// Old rows are destroyed only once the response has highscores, so a null response keeps
		// what was already shown.
		ClearHighscoreEntries();
		
		// Find returns null for a missing rank, and that null is passed straight to SetContent.
		var playerTop1 = scoresResponse.Highscores.Find(item => item.Rank == 1);
		var playerTop2 = scoresResponse.Highscores.Find(item => item.Rank == 2);
		var playerTop3 = scoresResponse.Highscores.Find(item => item.Rank == 3);
		highscoreTop1.SetContent(playerTop1, true);
		highscoreTop2.SetContent(playerTop2, true);
		highscoreTop3.SetContent(playerTop3, true);

		var index = 0;
		foreach (var score in scoresResponse.Highscores)
		{
			var prefab = highscoreLineRegularPrefab;
			var playerName = GameController.Instance.PlayerName;
			var deviceId = DeviceHelpers.DeviceId;
			// The bold prefab marks rows whose device id and player name both match the local
			// player.
			if ((score.Udid == deviceId) && (score.Player == playerName))
			{
				prefab = highscoreLineBoldPrefab;
			}

			var entryNew = Instantiate(prefab) as NGUIHighscoreEntry;
			entryNew.transform.parent = highscoreEntriesParent;
			entryNew.transform.localScale = Vector3.one;
			// Rows stack downward from the prefab's position 0.09 units apart, e.g. the fourth row
			// (index 3) sits 0.27 below it.
			entryNew.transform.position = prefab.transform.position + new Vector3(0, index * -0.09f, 0);
			entryNew.gameObject.SetActive(true);
			entryNew.SetContent(score, false);
			HighscoreEntries.Add(entryNew);

			index++;
			// Only the first seven entries in response order are shown; later ones are skipped.
			if (index >= numHighscoreLines)
			{
				break;
			}
		}
	}


	private void ClearHighscoreEntries()
	{
		foreach (var entry in HighscoreEntries)
		{
			Destroy(entry.gameObject);
		}
		HighscoreEntries.Clear();
	}


	private void RequestHighscores()
	{
		IsLoadingScores = true;
		Webservices.Instance.SendRequest(new WSRequestScoresGetRun(WSRequestScoresGetRun.SortCriterion.Meters, DeviceHelpers.DeviceId, GameController.Instance.PlayerName, DraroviaGlobals.ClientVersion), this);
	}


	public void OnWebserviceResponse(WSResponseScoresGetRun validResponse)
	{
		LatestScores = validResponse;
		IsLoadingScores = false;

		CreateHighscoreEntriesFromResponse(LatestScores);
	}


	public void OnWebserviceError(WSResponseScoresGetRun errorResponse)
	{
		IsLoadingScores = false;

		CreateHighscoreEntriesFromResponse(LatestScores);
	}
}
