/// <summary>
/// Game event for a consumable from a reward box, with its identifier and amount; both stay
/// publicly settable after construction.
/// </summary>
public class RewardBoxEventConsumable : AbstractGameEvent {
	public string ConsumableIdentifier { get; set; }
	public int Amount { get; set;}

	public RewardBoxEventConsumable(string consumableIdentifier, int amount) {
		ConsumableIdentifier = consumableIdentifier;
		Amount = amount;
	}


	public override GameEventType GameEventType {
		get {
			return GameEventType.RewardBoxConsumable;
		}
	}
}
