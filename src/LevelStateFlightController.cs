/*
 * Reads flight steering input for the level. Steering buttons can be set from outside through the
 * public pressed flags and handlers, or by touches in the two lower screen corners. Each OnUpdate
 * compares the previous frame's flags with the current touches and calls the pressed or released
 * handlers on changes. A second press within 0.125 s stamps a power-move request time. TimeMachine
 * has to be set in OnEnter, because OnUpdate reads it every frame.
 */
using System;
using UnityEngine;

public class LevelStateFlightController : AbstractFSMStateController
{
    public ButtonController buttonPause;

    private TimeMachine TimeMachine { get; set; }

    private bool OnScreenSteeringButtonsEnabled { get; set;}

	public bool ButtonSteerUpPressed { get; set; }

	public bool ButtonSteerDownPressed { get; set; }

    private bool ButtonPausePressed { get; set; }

	public float PowerMoveUpActionRequestTime { get; private set; }
	/// <summary>
	/// float.MinValue means no power move has been requested during this flight.
	/// </summary>
	public float PowerMoveDownActionRequestTime { get; private set; }

	private float powerMoveDoubleClickThreshold = 0.125f;

    private float TimeSinceLastButtonPress { get; set; }

    /// <summary>
    /// Stays true for 0.1 s after the last frame in which any button was down, because OnUpdate
    /// resets the timer on each such frame.
    /// </summary>
    public bool AnyOnScreenButtonPressed {
        get {
            return TimeSinceLastButtonPress < 0.1f;
        }
    }

    private float TimeSinceLastButtonDownPress { get; set; }

	private float TimeSinceLastButtonUpPress { get; set; }

	private Rect ButtonDownRect { get; set; }
	private Rect ButtonUpRect { get; set; }

    private LevelController LevelController { get; set; }

    // Physics state of the plane; only the slow-motion path of TimeMachine uses it.
    public class PlanePhysics
    {
        public Vector2 TimedVelocityAfterLastUpdateBeforeImpact { get; set; }
        public Vector2 Velocity { get; set; }
        public float AngularVelocity { get; set; }
        public bool IsKinematic { get; private set; }
        public bool Enabled { get; private set; }

        public void SetKinematic(bool isKinematic, bool keepVelocity)
        {
            IsKinematic = isKinematic;
            if (!keepVelocity) Velocity = Vector2.zero;
        }

        public void SetEnabled(bool enabled)
        {
            Enabled = enabled;
        }
    }

    /// <summary>
    /// Starts as a default instance; nothing in this controller writes to it.
    /// </summary>
    public PlanePhysics PrevPlanePhysics = new PlanePhysics();

	protected override void OnEnter(System.Object onEnterParams)
	{
        if (GameController.Instance.LevelController.GameCharacter != null) {
            TimeMachine = GameController.Instance.LevelController.GameCharacter.TimeMachine;    
        }
        ButtonSteerUpPressed = false;
        ButtonSteerDownPressed = false;

        TimeSinceLastButtonPress = 0f;

        ButtonPausePressed = false;

		// Past the double-press threshold, so the first press of a flight is a single press.
		TimeSinceLastButtonDownPress = powerMoveDoubleClickThreshold;
		TimeSinceLastButtonUpPress = powerMoveDoubleClickThreshold;

		PowerMoveUpActionRequestTime = float.MinValue;
		PowerMoveDownActionRequestTime = float.MinValue;

        LevelController = GameController.Instance.LevelController;
        OnScreenSteeringButtonsEnabled = LevelController.GameCharacter.AirControl.AirControlInput is AirControlButtonInput;

		// The touch zones are the lower-left and lower-right corners, since touch positions have
		// their origin at the bottom left. Example: on 1920×1080, w is 480 and h is 356.4, so down
		// covers x 0–480 and up covers x 1440–1920, both for y 0–356.4.
		var h = Screen.height * 0.33f;
		var w = Screen.width * 0.25f;

		ButtonDownRect = new Rect(0, 0, w, h);
		ButtonUpRect = new Rect(Screen.width - w, 0, w, h);
	}

	/// <summary>
	/// The flags are first moved into btnUp and btnDown and cleared, then rebuilt from this frame's
	/// touches. Edges between the two sets drive the pressed and released handlers. A flag set from
	/// outside lasts one frame unless a touch keeps it set.
	/// </summary>
	protected override void OnUpdate()
    {
		TimeSinceLastButtonPress += Time.deltaTime;
		TimeSinceLastButtonDownPress += Time.deltaTime;
		TimeSinceLastButtonUpPress += Time.deltaTime;

        // At this point the flags still hold the previous frame's state, so the shared press timer
        // resets while any button stays down.
        if (ButtonSteerUpPressed || ButtonSteerDownPressed || ButtonPausePressed) {
			TimeSinceLastButtonPress = 0f;
		}

		bool btnUp = ButtonSteerUpPressed;
		bool btnDown = ButtonSteerDownPressed;

		ButtonSteerUpPressed = false;
		ButtonSteerDownPressed = false;

        // In slow motion touches are ignored, so any held steering button is reported as released
        // on this frame.
        if (!TimeMachine.InSlowMotion && Input.touchCount > 0){
			foreach(var t in Input.touches)
			{
				if(ButtonDownRect.Contains(t.position))
					ButtonSteerDownPressed = true;
				if(ButtonUpRect.Contains(t.position))
					ButtonSteerUpPressed = true;
			}
		}
		if(ButtonSteerUpPressed && !btnUp)	OnButtonUpPressed();
		if(ButtonSteerDownPressed && !btnDown) OnButtonDownPressed();

		if(!ButtonSteerUpPressed && btnUp)	OnButtonUpReleased();
		if(!ButtonSteerDownPressed && btnDown) OnButtonDownReleased();
	}

    protected override void OnLeave()
    {
	    ButtonSteerUpPressed = false;
	    ButtonSteerDownPressed = false;

		TimeSinceLastButtonPress = 0f;
    }

    [Obsolete]
    private void EnableGuiElementIfNotSlowMo(GameObject go, bool inSlowMotion) {
        if (go.activeSelf == inSlowMotion) {
            go.SetActive(!inSlowMotion);
        }
    }

	public void OnButtonUpPressed()
	{
		ButtonSteerUpPressed = true;

		// Example: presses 0.1 s apart are under the 0.125 s threshold and record Time.time;
		// presses 0.2 s apart do not.
		if (TimeSinceLastButtonUpPress < powerMoveDoubleClickThreshold) {
			PowerMoveUpActionRequestTime = Time.time;
		}

		TimeSinceLastButtonUpPress = 0f;
	}

	public void OnButtonUpReleased()
	{
		ButtonSteerUpPressed = false;
	}

	public void OnButtonDownPressed()
	{
		ButtonSteerDownPressed = true;

		if (TimeSinceLastButtonDownPress < powerMoveDoubleClickThreshold) {
			PowerMoveDownActionRequestTime = Time.time;
		}

		TimeSinceLastButtonDownPress = 0f;
	}

	public void OnButtonDownReleased()
	{
		ButtonSteerDownPressed = false;
	}

    protected override void OnGUICustom() {
    }

}
