/// <summary>
/// Game event reporting a level-up, carrying the player level passed at construction.
/// </summary>
public class PlayerLevelUpEvent : AbstractGameEvent {
	public int PlayerLevel { get; private set; }

	public PlayerLevelUpEvent(int playerLevel){
		PlayerLevel = playerLevel;
	}
		
	public override GameEventType GameEventType {
		get {
			return GameEventType.PlayerLevelUp;
		}
	}
}
