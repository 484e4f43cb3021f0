/// <summary>
/// Achieves when a flight ends with the lemming alive and a flight distance of at least
/// DistanceThreshold, a threshold derived from the difficulty level or read from JSON.
/// </summary>
public class LevelDistanceSurvivedMission : AbstractMission
{
	public LevelDistanceSurvivedMission()
	{
	}
	
	public float DistanceThreshold { get; set; }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		LemmingFlightEndedEvent lfe = gameEvent as LemmingFlightEndedEvent;
		if(lfe != null 
			&& !lfe.IsDead 
			&& lfe.FlightDistance >= DistanceThreshold)
		{
			MissionAchieved();
		}
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelDistanceSurvivedMission mission = GetClonedMission() as LevelDistanceSurvivedMission;
		// The threshold is 50 plus 25 per level: difficulty 2 gives 100.
		mission.DistanceThreshold = 50 + DifficultyLevel * 25;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelDistanceSurvivedMission(){
				DistanceThreshold = DistanceThreshold
			};
    }
    
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		// Fetched as double, then narrowed to the float property.
		DistanceThreshold = (float) JSONTools.GetObject<double>(jsonHashtable, "DistanceThreshold");
	}


	public override string GetLocalizedDescription ()
	{
		return Loca.Get("Missions.LevelDistanceSurvivedMission.Description", new string[]{DistanceThreshold.ToString()});
	}

}
