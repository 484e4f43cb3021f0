/// <summary>
/// Game event for a toy box purchase, carrying category, item identifier and cost. Identifier and
/// category are fixed at construction, while Costs stays publicly settable.
/// </summary>
public class ToyBoxItemPurchasedEvent : AbstractGameEvent {
	public string ItemIdentifier { get; private set; }

	public ToyBoxCategory ToyBoxCategory { get; private set; }

	public int Costs { get; set; }

	public ToyBoxItemPurchasedEvent(ToyBoxCategory toyBoxCategory, string itemIdentifier, int costs) {
		ToyBoxCategory = toyBoxCategory;
		ItemIdentifier = itemIdentifier;
		this.Costs = costs;
	}

	public override GameEventType GameEventType {
		get {
			return GameEventType.ToyBoxItemPurchased;
		}
	}
}
