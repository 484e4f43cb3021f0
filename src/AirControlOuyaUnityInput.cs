using UnityEngine;

// Steering from the OUYA pad: the left stick up, the O button or d-pad up is gas; a double tap on
// gas or on the down direction (stick down, d-pad down) requests a power move.
public class AirControlOuyaUnityInput : AirControlInput
{
	private const float doubleTapThreshold = 0.125f;
	private const float stickThreshold = 0.5f;

	private bool upPressed;
	private bool downPressed;
	private float lastUpPressTime = float.MinValue;
	private float lastDownPressTime = float.MinValue;

	public override void Start()
	{
		upPressed = false;
		downPressed = false;
		lastUpPressTime = float.MinValue;
		lastDownPressTime = float.MinValue;
	}

	public override float GetSteering()
	{
		OuyaSDK.OuyaPlayer player = OuyaInputTools.currentPlayerId;
		if (OuyaInputTools.GetButton(player, OuyaSDK.KeyEnum.BUTTON_O) || OuyaInputTools.GetButton(player, OuyaSDK.KeyEnum.BUTTON_DPAD_UP))
		{
			return 1f;
		}
		return Mathf.Clamp01(OuyaInputTools.GetAxis("LY", player));
	}

	public override bool GetPowerMoveUp()
	{
		return IsDoubleTap(GetSteering() > stickThreshold, ref upPressed, ref lastUpPressTime);
	}

	public override bool GetPowerMoveDown()
	{
		OuyaSDK.OuyaPlayer player = OuyaInputTools.currentPlayerId;
		bool down = OuyaInputTools.GetButton(player, OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN) || OuyaInputTools.GetAxis("LY", player) < -stickThreshold;
		return IsDoubleTap(down, ref downPressed, ref lastDownPressTime);
	}

	// True on a press that follows the previous press within the threshold.
	private static bool IsDoubleTap(bool pressed, ref bool wasPressed, ref float lastPressTime)
	{
		bool doubleTap = false;
		if (pressed && !wasPressed)
		{
			doubleTap = Time.time - lastPressTime < doubleTapThreshold;
			lastPressTime = doubleTap ? float.MinValue : Time.time;
		}
		wasPressed = pressed;
		return doubleTap;
	}
}
