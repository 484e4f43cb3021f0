// Source of the steering input during flight, polled by LemmingAirControl.
public abstract class AirControlInput
{
	// Steering above 0.05 is gas (up and forward); less means down.
	public abstract float GetSteering();

	// A power move is reported once per request.
	public abstract bool GetPowerMoveUp();

	public abstract bool GetPowerMoveDown();

	public virtual void Start()
	{
	}
}
