/*
 * Turns a run highscores response into ScoresRunDTO rows, plus the total player count and the sort
 * key the server reports. Each row reads its own fields from one hashtable. The response rebuilds
 * Highscores on every call, so earlier rows are discarded, and its constructor defaults keep
 * ToString usable before any parse.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Is used by response such as WSResponseScoresGetRun.
/// </summary>
public sealed class ScoresRunDTO
{
	public ScoresRunDTO()
	{
		Player = string.Empty;
		PlayerLevel = 0;
		Meters = 0.0f;
		Udid = string.Empty;
		Rank = 0;
		Coins = 0;
		Duration = 0.0f;
		Landings = 0;
		Deaths = 0;
	}

	public int Rank
	{
		get;
		set;
	}
	
	public string Udid
	{
		get;
		set;
	}

	public string Player
	{
		get;
		set;
	}

	public int PlayerLevel
	{
		get;
		set;
	}

	public float Meters
	{
		get;
		set;
	}

	public int Coins
	{
		get;
		set;
	}

	public float Duration
	{
		get;
		set;
	}

	public int Landings
	{
		get;
		set;
	}

	public int Deaths
	{
		get;
		set;
	}

	public bool IsValid
	{
		get
		{
			// A row counts as valid only with a non-empty Udid, which the constructor's defaults
			// never give.
			return !string.IsNullOrEmpty(Udid);
		}
	}

	public void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		Player = JSONTools.GetString(jsonHashtable, "Player");
		// PlayerLevel alone passes an extra argument, 1, to GetInt, while the constructor sets 0.
		PlayerLevel = JSONTools.GetInt(jsonHashtable, "PlayerLevel", 1);
		Meters = JSONTools.GetFloat(jsonHashtable, "Meters");
		Udid = JSONTools.GetString(jsonHashtable, "Udid");
		Rank = JSONTools.GetInt(jsonHashtable, "Rank");
		Coins = JSONTools.GetInt(jsonHashtable, "Coins");
		Duration = JSONTools.GetFloat(jsonHashtable, "Duration");
		Landings = JSONTools.GetInt(jsonHashtable, "Landings");
		Deaths = JSONTools.GetInt(jsonHashtable, "Deaths");
	}
    
	public override string ToString()
	{
		return (Player + ": meters = " + Meters.ToString() + ", lvl = " + PlayerLevel.ToString() + "coins = " + Coins.ToString() + ", duration = "
				+ Duration.ToString() + " (Udid = " + Udid + ", Rank = " + Rank.ToString() + ")");
	}
}

public class WSResponseScoresGetRun : WSAbstractResponse
{
	public WSResponseScoresGetRun() : base(true)
	{
		Highscores = new List<ScoresRunDTO>();
		NrPlayers = 0;
		SortBy = string.Empty;
	}

	public List<ScoresRunDTO> Highscores
	{
		get;
		set;
	}
	
	public int NrPlayers
	{
		get;
		set;
	}
	
	public string SortBy
	{
		get;
		set;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		Highscores = new List<ScoresRunDTO>();

		// A null array becomes an empty list, so a missing Highscores key still lets NrPlayers and
		// SortBy be read.
		var highscoresArrayList = JSONTools.GetArrayList(jsonHashtable, "Highscores") ?? new ArrayList();

		// Elements are cast to Hashtable: null ones are skipped, and any other type throws
		// InvalidCastException before NrPlayers and SortBy are set.
		foreach(Hashtable scoreHashtable in highscoresArrayList)
		{
			if(scoreHashtable == null)
			{
				continue;
			}

			var score = new ScoresRunDTO();

			score.InitializeFromJSONHashtable(scoreHashtable);

			Highscores.Add(score);
		}

		NrPlayers = JSONTools.GetInt(jsonHashtable, "NrPlayers");
		SortBy = JSONTools.GetString(jsonHashtable, "SortBy");
	}
	
	public override string ToString()
	{
		// Starts with the sort key and player count, e.g. "Highscores (meters, NrPlayers = 2):",
		// then adds one line per row.
		string returnValue = "Highscores (" + SortBy + ", NrPlayers = " + NrPlayers.ToString() + "):";
		foreach(ScoresRunDTO scoreDTO in Highscores)
		{
			returnValue += "\n" + scoreDTO.ToString();
		}

		return returnValue;
	}
}
