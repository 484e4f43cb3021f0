/// <summary>
/// Game event reporting an achieved mission, holding the mission passed to its constructor.
/// </summary>
public class MissionAchievedEvent : AbstractGameEvent {
	public AbstractMission Mission { get; private set; }

	public MissionAchievedEvent(AbstractMission mission) {
		Mission = mission;
	}

	public override GameEventType GameEventType {
		get {
			return GameEventType.MissionAchieved;
		}
	}
	
}
