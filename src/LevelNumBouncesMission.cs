/// <summary>
/// Counts floor bounces of the lemming within one flight and achieves the mission when they reach
/// NumBouncesGoal; a flight start event clears the count. Cloning keeps the count, while JSON
/// loading restores only the goal.
/// </summary>
public class LevelNumBouncesMission : AbstractMission
{	
	private int numBouncesCurrentLevel;
	
	public LevelNumBouncesMission()
	{
	}
	
	public int NumBouncesGoal { get; set; }
	
	private int NumBouncesCurrentLevel { get { return numBouncesCurrentLevel; } set { numBouncesCurrentLevel = value; } }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		LemmingFlightStartedEvent lfse = gameEvent as LemmingFlightStartedEvent;
		if(lfse != null)
		{
			NumBouncesCurrentLevel = 0;
		}
		
		LemmingBounceFloorEvent lbfe = gameEvent as LemmingBounceFloorEvent;
		if(lbfe != null)
		{
			NumBouncesCurrentLevel ++;
			// Equality fires once, on the bounce that reaches the goal; further bounces in the
			// same flight pass it.
			if(NumBouncesCurrentLevel == NumBouncesGoal)
			{
				MissionAchieved();
			}
		}
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelNumBouncesMission mission = GetClonedMission() as LevelNumBouncesMission;
		// Three bounces at difficulty 0 and one more per level: difficulty 2 gives 5.
		mission.NumBouncesGoal = 3 + DifficultyLevel;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelNumBouncesMission(){
				NumBouncesCurrentLevel = NumBouncesCurrentLevel,
				NumBouncesGoal = NumBouncesGoal
			};
    }
    
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		NumBouncesGoal = JSONTools.GetInt(jsonHashtable, "NumBouncesGoal");
	}


	public override string GetLocalizedDescription ()
	{
		return Loca.Get("Missions.LevelNumBouncesMission.Description", new string[]{NumBouncesGoal.ToString()});
	}
}
