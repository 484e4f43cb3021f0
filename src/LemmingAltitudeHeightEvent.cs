/// <summary>
/// Game event carrying the highest point reached, as a float fixed at construction.
/// </summary>
public class LemmingAltitudeHeightEvent : AbstractGameEvent{
	public float HighestPoint { get; private set; }
	
	public LemmingAltitudeHeightEvent(float highestPoint){
		HighestPoint = highestPoint;
	}


	public override GameEventType GameEventType {
		get {
			return GameEventType.AltitudeHeight;
		}
		
	}

	
}
