/// <summary>
/// Tracks a streak of flights that end with the lemming alive. A death resets the streak to zero,
/// and the mission achieves once the streak reaches NumSurvivedTimesGoal. Both the streak and the
/// goal are kept by cloning and by JSON loading.
/// </summary>
public class LevelLemmingSurviveMission : AbstractMission
{	
	public LevelLemmingSurviveMission()
	{
	}

	public int NumSurvivedTimesGoal { get; set; }

	public int NumTimesSurvived { get; set; }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		LemmingFlightEndedEvent lfe = gameEvent as LemmingFlightEndedEvent;
		if(lfe != null)
		{
			if(lfe.IsDead)
			{
				NumTimesSurvived = 0;
			}
			else
			{
				NumTimesSurvived ++;
				// With >=, every survival after the goal is reached calls MissionAchieved again
				// for as long as the streak lasts.
				if(NumTimesSurvived >= NumSurvivedTimesGoal)
				{
					MissionAchieved();
				}
			}
		}
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelLemmingSurviveMission mission = GetClonedMission() as LevelLemmingSurviveMission;
		// Difficulty 2 requires a streak of 4.
		mission.NumSurvivedTimesGoal = 2 + DifficultyLevel;		

		return mission;
	}

	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelLemmingSurviveMission(){
				NumTimesSurvived = NumTimesSurvived,
				NumSurvivedTimesGoal = NumSurvivedTimesGoal
			};
	}
	
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		NumSurvivedTimesGoal = JSONTools.GetInt(jsonHashtable, "NumSurvivedTimesGoal");
		NumTimesSurvived = JSONTools.GetInt(jsonHashtable, "NumTimesSurvived");
	}

	public override string GetLocalizedDescription ()
	{
		// Clamped at zero so the description never shows a negative number of rounds.
		int roundsMissing = NumSurvivedTimesGoal - NumTimesSurvived;
		if (roundsMissing < 0) 
		{
			roundsMissing = 0;
		}
		return Loca.Get("Missions.LevelLemmingSurviveMission.Description", new string[]{NumSurvivedTimesGoal.ToString(), roundsMissing.ToString()});
	}
}
