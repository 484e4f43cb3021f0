/// <summary>
/// Achieves when a lemming altitude event reports a highest point at or above AltitudeGoal, a goal
/// set from the difficulty level or read from JSON.
/// </summary>
public class LevelAltitudeMission : AbstractMission
{	
	public LevelAltitudeMission()
	{
	}
	
	public float AltitudeGoal { get; set; }

	public override void OnNewGameEvent(AbstractGameEvent gameEvent)
	{
		LemmingAltitudeHeightEvent lah = gameEvent as LemmingAltitudeHeightEvent;
		if(lah != null && lah.HighestPoint >= AltitudeGoal)
		{
			MissionAchieved();
		}
	}

	public override AbstractMission CreateMissionForDifficulty()
	{
		LevelAltitudeMission mission = GetClonedMission() as LevelAltitudeMission;
		// The goal is 8 plus 2 per level, taken from the DifficultyLevel copied onto the clone:
		// difficulty 3 gives 8 + 6 = 14.
		mission.AltitudeGoal = 8 + DifficultyLevel*2;
		
		return mission;
	}

	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new LevelAltitudeMission() {
				AltitudeGoal = AltitudeGoal
			};
	}
	
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		AltitudeGoal = JSONTools.GetFloat(jsonHashtable, "AltitudeGoal");
	}
	
	public override string GetLocalizedDescription ()
	{
		return Loca.Get("Missions.LevelAltitudeMission.Description", new string[]{AltitudeGoal.ToString()});
	}
}
