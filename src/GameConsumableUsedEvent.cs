/// <summary>
/// Game event reporting that a consumable was used, carrying its id fixed at construction.
/// </summary>
public class GameConsumableUsedEvent : AbstractGameEvent {
	public string ConsumableId { get; private set; }

	public GameConsumableUsedEvent(string consumableId) {
		ConsumableId = consumableId;
	}

	public override GameEventType GameEventType {
		get {
			return GameEventType.ConsumableUsed;
		}
	}
}
