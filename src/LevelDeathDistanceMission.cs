/// <summary>
/// Achieves when a flight ends with the lemming dead and its flight distance inside the closed
/// range from MinDeathDistance to MaxDeathDistance; both bounds come from the difficulty level or
/// from JSON.
/// </summary>
public class LevelDeathDistanceMission : AbstractMission
{	
	public LevelDeathDistanceMission()
	{
	}
	
	public float MinDeathDistance { get; set; }
	public float MaxDeathDistance { get; set; }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		LemmingFlightEndedEvent lfe = gameEvent as LemmingFlightEndedEvent;
		if(lfe != null 
			&& lfe.IsDead 
			&& MinDeathDistance <= lfe.FlightDistance 
			&& lfe.FlightDistance <= MaxDeathDistance)
		{
			MissionAchieved();
		}
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelDeathDistanceMission mission = GetClonedMission() as LevelDeathDistanceMission;
		// Both bounds move by 50 per level, so the range stays 100 wide: difficulty 1 gives 100 to
		// 200, difficulty 2 gives 150 to 250.
		mission.MinDeathDistance = 50 + DifficultyLevel * 50;
		mission.MaxDeathDistance = 150 + DifficultyLevel * 50;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelDeathDistanceMission() {
				MinDeathDistance = MinDeathDistance,
				MaxDeathDistance = MaxDeathDistance
			};
	}
	
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		// The values are fetched as double and then narrowed to the float properties.
		MinDeathDistance = (float) JSONTools.GetObject<double>(jsonHashtable, "MinDeathDistance");
		MaxDeathDistance = (float) JSONTools.GetObject<double>(jsonHashtable, "MaxDeathDistance");
	}
	
	public override string GetLocalizedDescription ()
	{
		return Loca.Get("Missions.LevelDeathDistanceMission.Description", new string[]{
														MinDeathDistance.ToString(),
														MaxDeathDistance.ToString()});
	}
}
