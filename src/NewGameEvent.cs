/// <summary>
/// Data-free game event marking the start of a new game.
/// </summary>
public class NewGameEvent : AbstractGameEvent {
	public override GameEventType GameEventType {
		get {
			return GameEventType.NewGame;
		}
	}
}
