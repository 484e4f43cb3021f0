/*
 * Turns the ScoreIndicators array of a response into ScoreIndicatorDTO entries, each of which
 * fills rank, udid, player, meters and dead from its own hashtable. The response rebuilds the list
 * on every call and skips null entries, and its ToString prints one indicator per line.
 */
using System.Collections;
using System.Collections.Generic;

public sealed class ScoreIndicatorDTO
{
	public ScoreIndicatorDTO()
	{
		Player = string.Empty;
		Meters = 0.0f;
		Udid = string.Empty;
		Rank = 0;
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

	public float Meters
	{
		get;
		set;
	}

	public bool Dead
	{
		get;
		set;
	}

	public bool IsValid
	{
		get
		{
			// An entry counts as valid only when its Udid is non-empty, so the constructor's
			// defaults leave it invalid.
			return !string.IsNullOrEmpty(Udid);
		}
	}

	public void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		Player = JSONTools.GetString(jsonHashtable, "Player");
		Meters = JSONTools.GetFloat(jsonHashtable, "Meters");
		Udid = JSONTools.GetString(jsonHashtable, "Udid");
		Rank = JSONTools.GetInt(jsonHashtable, "Rank");
		Dead = JSONTools.GetObject<bool>(jsonHashtable, "Dead");
	}
    
	public override string ToString()
	{
		return (Player + ": " + Meters.ToString() + " (Udid = " + Udid + ", Rank = " + Rank.ToString() + ", Dead = " + Dead.ToString() + ")");
	}
}

public class WSResponseScoreIndicators : WSAbstractResponse
{
	public WSResponseScoreIndicators() : base(true)
	{
		ScoreIndicators = new List<ScoreIndicatorDTO>();
	}

	public List<ScoreIndicatorDTO> ScoreIndicators
	{
		get;
		set;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		ScoreIndicators = new List<ScoreIndicatorDTO>();

		// A null array becomes an empty list, so a missing key yields no indicators instead of an
		// exception.
		var scoreIndicatorsArrayList = JSONTools.GetArrayList(jsonHashtable, "ScoreIndicators") ?? new ArrayList();

		// The foreach casts each element to Hashtable: a null element passes the cast and is
		// skipped below, while an element of any other type throws InvalidCastException.
		foreach(Hashtable scoreIndicatorHashtable in scoreIndicatorsArrayList)
		{
			if(scoreIndicatorHashtable == null)
			{
				continue;
			}

			var scoreIndicator = new ScoreIndicatorDTO();

			scoreIndicator.InitializeFromJSONHashtable(scoreIndicatorHashtable);

			ScoreIndicators.Add(scoreIndicator);
		}
	}
	
	public override string ToString()
	{
		string returnValue = "Indicators:";
		foreach(ScoreIndicatorDTO si in ScoreIndicators)
		{
			returnValue += "\n" + si.ToString();
		}

		return returnValue;
	}
}
