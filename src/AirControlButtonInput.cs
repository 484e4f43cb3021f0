// Steering from the on-screen touch zones that LevelStateFlightController reads.
public class AirControlButtonInput : AirControlInput
{
	private LevelStateFlightController flightController;
	/// <summary>
	/// float.MinValue makes the first request at any real time count as new.
	/// </summary>
	private float handledPowerMoveUpTime = float.MinValue;
	private float handledPowerMoveDownTime = float.MinValue;

	public AirControlButtonInput(LevelStateFlightController flightController)
	{
		this.flightController = flightController;
	}

	public override float GetSteering()
	{
		// Steering is all or nothing: 1 while the button is held, else 0.
		return flightController.ButtonSteerUpPressed ? 1f : 0f;
	}

	public override bool GetPowerMoveUp()
	{
		// Up and down keep separate handled times, so one never swallows the other.
		return IsNewRequest(flightController.PowerMoveUpActionRequestTime, ref handledPowerMoveUpTime);
	}

	public override bool GetPowerMoveDown()
	{
		return IsNewRequest(flightController.PowerMoveDownActionRequestTime, ref handledPowerMoveDownTime);
	}

	private static bool IsNewRequest(float requestTime, ref float handledTime)
	{
		// E.g. a request stamped 3.2 returns true once and is stored; later polls stay false until
		// a later stamp arrives.
		if (requestTime > handledTime)
		{
			handledTime = requestTime;
			return true;
		}
		return false;
	}
}
