/// <summary>
/// Counts uses of the consumable named by ConsumableId and achieves the mission once that count
/// reaches NumConsumablesGoal. CreateMissionForDifficulty clones the mission and draws the goal at
/// random. The clone keeps the running count, and JSON loading restores all four values. Nothing
/// here resets the count, so progress carries across flights.
/// </summary>
public class GameUseConsumableMission : AbstractMission
{

	public GameUseConsumableMission(string consumableId, int numConsumablesRandomMax)
	{
		ConsumableId = consumableId;
		NumConsumablesRandomMax = numConsumablesRandomMax;
	}
	
	public int NumConsumablesRandomMax { get; set; }
	public int NumConsumablesGoal { get; set; }
	public int NumConsumablesUsed { get; set; }
	public string ConsumableId { get; set;}
	
	public override void OnNewGameEvent (AbstractGameEvent gameEvent)
	{
		GameConsumableUsedEvent cue = gameEvent as GameConsumableUsedEvent;
		if(cue != null && cue.ConsumableId == ConsumableId)
		{
			NumConsumablesUsed++;
			// Equality fires on the use that brings the count to the goal; later uses pass the
			// goal without calling MissionAchieved again.
			if(NumConsumablesUsed == NumConsumablesGoal)
			{
				MissionAchieved();
			}
		}
	}

	public override AbstractMission CreateMissionForDifficulty ()
	{
		GameUseConsumableMission mission = GetClonedMission() as GameUseConsumableMission;
		// The int overload of Random.Range excludes its upper bound, so the +1 makes
		// NumConsumablesRandomMax reachable: a max of 5 gives a goal of 2, 3, 4 or 5.
		int numRequired = UnityEngine.Random.Range(2, NumConsumablesRandomMax+1);
		mission.NumConsumablesGoal = numRequired;
		
		return mission;
	}
	
	protected override AbstractMission GetClonedMissionInternal ()
	{
		return new GameUseConsumableMission(ConsumableId, NumConsumablesRandomMax) {
				NumConsumablesGoal = NumConsumablesGoal,
				NumConsumablesUsed = NumConsumablesUsed
			};
	}
	
	protected override void OnInitializeFromJsonHashtable (System.Collections.Hashtable jsonHashtable)
	{
		ConsumableId = JSONTools.GetString(jsonHashtable, "ConsumableId");
		NumConsumablesRandomMax = JSONTools.GetInt(jsonHashtable, "NumConsumablesRandomMax");
		NumConsumablesGoal = JSONTools.GetInt(jsonHashtable, "NumConsumablesGoal");
		NumConsumablesUsed = JSONTools.GetInt(jsonHashtable, "NumConsumablesUsed");
	}
	
	public override string GetLocalizedDescription ()
	{
		int consumablesMissing = NumConsumablesGoal - NumConsumablesUsed;
		// Clamping to zero means the remaining-count suffix below is left off once the goal is
		// reached or passed.
		if (consumablesMissing < 0) 
		{
			consumablesMissing = 0;
		}
		string text = Loca.Get("Missions.GameUseConsumableMission." + ConsumableId + ".Description", new string[]{NumConsumablesGoal.ToString()});
		if (consumablesMissing > 0) 
		{
			text += ". " + Loca.Get("Missions.MissionRemaining", new string[]{consumablesMissing.ToString()});
		}
		return text;
	}
}
