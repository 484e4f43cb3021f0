/*
 * Turns press events on a panel item into down, up and hold messages for a receiver object.
 * OnPress sends presses to the down handler, which records the pointer position and time. Update
 * then cancels the click if the pointer moves more than 20 pixels. After 1.5 seconds it fires the
 * hold message, which also cancels the click. A release sends the up message only while a click is
 * still allowed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ClickableDragPanelContent : MonoBehaviour {

	public GameObject eventReceiver;
    private UILabel buttonLabel;

	/// <summary>
	/// Pointer travel in screen pixels beyond which a press counts as a drag rather than a click.
	/// </summary>
	private static readonly float maxMouseMoveOnPress = 20f;
	private static readonly float buttonHoldEventTime = 1.5f;

    protected static readonly Logger log = new Logger(typeof(ClickableDragPanelContent));

    public string functionButtonDown = string.Empty;
	public string functionButtonUp = string.Empty;
    public string functionButtonHold = string.Empty;

    private bool MouseDown { get; set; }
	private float MouseDownStartTimeAbs { get; set; }
    private Vector3 MouseDownPos { get; set; }
    private bool AllowMouseClick { get; set; }

    public object ButtonProperty { get; set; }

	public void Awake() {
        MouseDownStartTimeAbs = float.MaxValue;
        AllowMouseClick = true;
        MouseDown = false;
        MouseDownPos = Vector3.zero;

        collider.isTrigger = true;

		buttonLabel = gameObject.GetComponentInChildren<UILabel>();
	}

	public void Update() {

        if(MouseDown) {
			if(Vector3.Distance(Input.mousePosition,MouseDownPos) > maxMouseMoveOnPress) {
				AllowMouseClick = false;
			}

            if(AllowMouseClick)
            {
                float timeSinceMouseDown = Time.time - MouseDownStartTimeAbs;
                if(timeSinceMouseDown > buttonHoldEventTime) {
                    SendCustomEvent(functionButtonHold);
                    AllowMouseClick = false;
                }
            }
		}
    }

	private void OnButtonMouseDown() {
        MouseDownPos = Input.mousePosition;

        // A second down while already held only restarts the timer and position, so the down sound
        // and message fire once per press.
        if(!MouseDown)
        {
            MouseDown = true;

            if(!string.IsNullOrEmpty(functionButtonDown))
            {
                AudioController.Play("button_click_down");
                SendCustomEvent(functionButtonDown);
            }
        }

        // Every down re-arms the click, which clears a drag or hold cancel left from before.
        AllowMouseClick = true;
        MouseDownStartTimeAbs = Time.time;
	}

	private void OnButtonMouseUp() {
        MouseDown = false;

		// After a hold has fired, or the pointer has moved too far, AllowMouseClick is false, so
		// the release sends nothing.
		if(AllowMouseClick)
        {
            SendButtonUpEvent();
		}
	}

	/// <summary>
	/// Public, so callers can play the up sound and send the up message without a press.
	/// </summary>
	public void SendButtonUpEvent()
    {
        AudioController.Play("button_click_up");

        SendCustomEvent(functionButtonUp);
    }

	private void SendCustomEvent(string function) {

        if(eventReceiver != null) {

            if(!string.IsNullOrEmpty(function)) {
                // The receiver gets this component as the argument, and with it ButtonProperty.
                // With DontRequireReceiver, a receiver that lacks the method is skipped without
                // error.
                eventReceiver.SendMessage(function, this, SendMessageOptions.DontRequireReceiver);
            } else {
                log.Warn(Logger.User.Fendario, "function == null or empty. Not sending message.");
            }
        } else {
            log.Warn(Logger.User.Fendario, "eventReceiver == null. Not sending message.");
        }
    }

	// called when button state is pressed/unpressed
	public void OnPress(bool isPressed) {
		if (isPressed)
        {
			OnButtonMouseDown();
		}
        else
        {
			OnButtonMouseUp();
		}
	}

	public void SetButtonLabelText(string text) {
		if(buttonLabel != null) {
			buttonLabel.text = text;
		}
	}
}
