/// <summary>
/// Game event marking that a flight started; it carries no data.
/// </summary>
public class LemmingFlightStartedEvent : AbstractGameEvent {
	
	public override GameEventType GameEventType {
		get {
			return GameEventType.FlightStarted;
		}
	}
}
