/// <summary>
/// Game event sent when a flight ends. It carries whether the lemming died, the distance flown and
/// the coins collected, all set once in the constructor.
/// </summary>
public class LemmingFlightEndedEvent : AbstractGameEvent {
	public int FlightDistance { get; private set; }
	public int NumCoinsCollected { get; private set; }
	public bool IsDead { get; private set; }
	
	public LemmingFlightEndedEvent(bool isDead, int flightDistance, int numCoinsCollected) {
		FlightDistance = flightDistance;
		NumCoinsCollected = numCoinsCollected;
		IsDead = isDead;
	}
	
	public override GameEventType GameEventType {
		get {
			return GameEventType.FlightEnded;
		}
	}
}
