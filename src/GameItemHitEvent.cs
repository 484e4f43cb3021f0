/// <summary>
/// Game event for hitting a game item; the item is set once in the constructor.
/// </summary>
public class GameItemHitEvent : AbstractGameEvent {
	public GameItems GameItem { get; private set; }

	public GameItemHitEvent(GameItems gameItem) {
		GameItem = gameItem;
	}
		
	public override GameEventType GameEventType {
		get {
			return GameEventType.ItemHit;
		}
	}
}
