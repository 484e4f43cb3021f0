/*
 * Achieves when a coin is hit while the level's coin total is at or above NumCoinsThreshold. The
 * mission keeps no counter of its own and reads the total from
 * GameController.Instance.LevelController. That controller must exist whenever an item hit
 * arrives, because the event handler does not check it for null.
 */
using UnityEngine;
public class LevelNumCoinsMission : AbstractMission
{	
	public LevelNumCoinsMission()
	{
	}

	public int NumCoinsThreshold { get; set; }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		if(gameEvent.GameEventType == GameEventType.ItemHit)
		{
			GameItemHitEvent ihe = gameEvent as GameItemHitEvent;
			if(ihe.GameItem == GameItems.Coin 
				&& GameController.Instance.LevelController.NumCoinsCollectedInLevel >= NumCoinsThreshold)
			{
				MissionAchieved();
			}
		}
		
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelNumCoinsMission mission = GetClonedMission() as LevelNumCoinsMission;
		// The threshold is 20 plus 35 per level: difficulty 2 gives 90.
		mission.NumCoinsThreshold = 20 + DifficultyLevel * 35;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelNumCoinsMission(){
				NumCoinsThreshold = NumCoinsThreshold
			};
    }
    
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		NumCoinsThreshold = JSONTools.GetInt(jsonHashtable, "NumCoinsThreshold");
	}


	public override string GetLocalizedDescription ()
	{
		string text = Loca.Get("Missions.LevelNumCoinsMission.Description", new string[]{NumCoinsThreshold.ToString()});

		if (GameController.Instance != null && GameController.Instance.LevelController != null)
		{
			LevelController lc = GameController.Instance.LevelController;
			int coinsMissing = NumCoinsThreshold - lc.NumCoinsCollectedInLevel;
			if (coinsMissing < 0) 
			{
				coinsMissing = 0;
			}
			// The remaining count is appended only while the level is paused, the mission is not
			// achieved and coins are still missing.
			if (!IsAchieved && coinsMissing > 0 && lc.IsLevelPaused) 
			{
				text += ". " + Loca.Get("Missions.MissionRemaining", new string[]{coinsMissing.ToString()});
			}
		}
		return text;
	}
}
