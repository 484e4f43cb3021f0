/*
 * Counts hits on one kind of game item and achieves the mission when the count reaches
 * NumItemsGoal. In single-run mode the count restarts at each flight start; in multi-run mode it
 * keeps growing across flights. CreateMissionForDifficulty derives the goal from IncreaseStart,
 * IncreaseMultiplier, a random offset and an optional cap. The clone carries the running count,
 * while JSON loading restores the settings and the goal but leaves the count at zero.
 */
using UnityEngine;
using System;



public class LevelHitGameItemMission : AbstractMission
{
	private int numItemsCurrentLevel;
	
	/// <summary>
	/// A maxValue of 0, the default, leaves the goal without an upper cap.
	/// </summary>
	public LevelHitGameItemMission(GameItems gameItem, bool multipleRuns, int increaseStart, int increaseMultiplier, int randomOffset, int maxValue = 0)
	{
		GameItem = gameItem;
		IncreaseStart = increaseStart;
		IncreaseMultiplier = increaseMultiplier;
		RandomOffset = randomOffset;
		MultipleRuns = multipleRuns;
		MaxValue = maxValue;
	}
	
	public int NumItemsGoal { get; set; }
	public int IncreaseStart { get; set; }
	public int IncreaseMultiplier { get; set; }
	public int RandomOffset { get; set; }
	public bool MultipleRuns { get; set; }
	public int MaxValue { get; set; }
	
	private int NumItemsCurrentLevel { get { return numItemsCurrentLevel; } set { numItemsCurrentLevel = value; } }
	public GameItems GameItem { get; set; }

	public override void OnNewGameEvent (AbstractGameEvent gameEvent)
	{		
		// The reset runs before the hit test, so with MultipleRuns false only hits after the
		// latest flight start count toward the goal.
		if(!MultipleRuns)
		{
			LemmingFlightStartedEvent lfse = gameEvent as LemmingFlightStartedEvent;
			if(lfse != null)
			{
				NumItemsCurrentLevel = 0;
			}	
		}
		
		GameItemHitEvent ihe = gameEvent as GameItemHitEvent;
		if(ihe != null && ihe.GameItem == GameItem)
		{
			NumItemsCurrentLevel ++;
			if(NumItemsCurrentLevel == NumItemsGoal)
			{
				MissionAchieved();
			}
		}
	}

	public override AbstractMission CreateMissionForDifficulty ()
	{
		LevelHitGameItemMission mission = GetClonedMission() as LevelHitGameItemMission;
		// The int overload excludes its upper bound, so the offset runs from -RandomOffset to
		// RandomOffset - 1; a RandomOffset of 0 gives 0.
		int offset = UnityEngine.Random.Range(-RandomOffset, RandomOffset);
		// Example: IncreaseStart 5, DifficultyLevel 2, IncreaseMultiplier 3 and offset -1 give 10.
		// A result below 1 is raised to 1, and a positive MaxValue of 8 would then cut 10 down to
		// 8.
		int numRequired = IncreaseStart + DifficultyLevel * IncreaseMultiplier + offset;
		
		if(numRequired < 1)
		{
			numRequired = 1;
		}
		
		if(MaxValue > 0)
		{
			numRequired = Mathf.Min(numRequired, MaxValue);
		}			

		mission.NumItemsGoal = numRequired;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelHitGameItemMission(GameItem, MultipleRuns, IncreaseStart, IncreaseMultiplier, RandomOffset, MaxValue) {
				NumItemsCurrentLevel = NumItemsCurrentLevel,
				NumItemsGoal = NumItemsGoal,				
				IncreaseStart = IncreaseStart,
				IncreaseMultiplier = IncreaseMultiplier,
				RandomOffset = RandomOffset
			};
	}
	
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		NumItemsGoal = JSONTools.GetInt(jsonHashtable, "NumItemsGoal");
		IncreaseStart = JSONTools.GetInt(jsonHashtable, "IncreaseStart");
		IncreaseMultiplier = JSONTools.GetInt(jsonHashtable, "IncreaseMultiplier");
		RandomOffset = JSONTools.GetInt(jsonHashtable, "RandomOffset");
		string gameItem = JSONTools.GetString(jsonHashtable, "GameItem");
		// Enum.Parse throws when the stored name is not a GameItems member.
		GameItem = (GameItems) Enum.Parse(typeof(GameItems), gameItem);
		MultipleRuns = JSONTools.GetObject<bool>(jsonHashtable, "MultipleRuns");
		MaxValue = JSONTools.GetInt(jsonHashtable, "MaxValue");
	}

	public override string GetLocalizedDescription ()
	{
		int missingItems = NumItemsGoal - NumItemsCurrentLevel;
		if (missingItems < 0) 
		{
			missingItems = 0;
		}

		string key = "Missions.LevelHitGameItemMission." + GameItem.ToString();
		if(MultipleRuns)
		{
			key += ".MultipleRuns.Description";
		}
		else
		{
			key += ".SingleRun.Description";
		}
		
		string text = Loca.Get(key, new string[]{NumItemsGoal.ToString()});

		// The remaining count is shown only while a level controller exists, items are still
		// missing and the mission is not achieved.
		if (GameController.Instance != null && GameController.Instance.LevelController != null && missingItems > 0 && !IsAchieved)
		{
			text += ". " + Loca.Get("Missions.MissionRemaining", new string[]{missingItems.ToString()});
		}

		return text;
	}
}
