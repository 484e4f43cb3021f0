/// <summary>
/// Counts jetpack hits within one flight and achieves the mission when they reach NumJetpacksGoal.
/// The count restarts at every flight start. The clone carries the count over, while JSON loading
/// restores only the goal, so the count starts at zero.
/// </summary>
public class LevelHitJetpacksMission : AbstractMission
{
	private int numJetpacksCurrentLevel;
	
	public LevelHitJetpacksMission()
	{
	}

	public int NumJetpacksGoal { get; set; }
	
	private int NumJetpacksCurrentLevel { get { return numJetpacksCurrentLevel; } set { numJetpacksCurrentLevel = value; } }

	public override void OnNewGameEvent (AbstractGameEvent gameEvent)
	{
		LemmingFlightStartedEvent lfse = gameEvent as LemmingFlightStartedEvent;
		if(lfse != null)
		{
			NumJetpacksCurrentLevel = 0;
		}
		
		GameItemHitEvent ihe = gameEvent as GameItemHitEvent;
		if(ihe != null && ihe.GameItem == GameItems.JetPack)
		{
			NumJetpacksCurrentLevel ++;
			// Equality fires on the hit that reaches the goal, so further jetpacks in the same
			// flight do not trigger it again.
			if(NumJetpacksCurrentLevel == NumJetpacksGoal)
			{
				MissionAchieved();
			}
		}
	}

	public override AbstractMission CreateMissionForDifficulty ()
	{
		LevelHitJetpacksMission mission = GetClonedMission() as LevelHitJetpacksMission;
		// Difficulty 0 asks for 2 jetpacks and difficulty 3 asks for 5.
		mission.NumJetpacksGoal = 2 + DifficultyLevel;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelHitJetpacksMission(){
				NumJetpacksCurrentLevel = NumJetpacksCurrentLevel,
				NumJetpacksGoal = NumJetpacksGoal
			};
    }
    
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		NumJetpacksGoal = JSONTools.GetInt(jsonHashtable, "NumJetpacksGoal");
	}


	public override string GetLocalizedDescription ()
	{
		return Loca.Get("Missions.LevelHitJetpacksMission.Description", new string[]{NumJetpacksGoal.ToString()});
	}
}
