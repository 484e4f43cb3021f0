/// <summary>
/// Game event for coins from a reward box; Amount stays publicly settable.
/// </summary>
public class RewardBoxEventCoins : AbstractGameEvent {
	public int Amount { get; set;}

	public RewardBoxEventCoins(int coins) {
		Amount = coins;
	}


	public override GameEventType GameEventType {
		get {
			return GameEventType.RewardBoxCoins;
		}
	}
}
