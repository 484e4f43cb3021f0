using UnityEngine;

// NGUI button: a press sends functionButtonDown and a release sends functionButtonUp to
// eventReceiver, with this button's GameObject as the argument, e.g. a panel's OnButton(GameObject
// sender). Every press and release is also raised through OnButtonEvent (click sounds).
public class ButtonController : MonoBehaviour
{
	public enum ButtonEvent
	{
		ButtonDown,
		ButtonUp
	}

	public delegate void ButtonEventDelegate(ButtonEvent buttonEvent);

	public static event ButtonEventDelegate OnButtonEvent;

	protected static readonly Logger log = new Logger(typeof(ButtonController));

	public GameObject eventReceiver;

	// A null name sends no message; controller navigation then uses the other one.
	public string functionButtonDown = null;
	public string functionButtonUp = "OnButton";

	// called by NGUI when the button is pressed or released
	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			SendButtonDownEvent();
		}
		else
		{
			SendButtonUpEvent();
		}
	}

	public void SendButtonDownEvent()
	{
		RaiseButtonEvent(ButtonEvent.ButtonDown);
		SendCustomEvent(functionButtonDown);
	}

	public void SendButtonUpEvent()
	{
		RaiseButtonEvent(ButtonEvent.ButtonUp);
		SendCustomEvent(functionButtonUp);
	}

	private void RaiseButtonEvent(ButtonEvent buttonEvent)
	{
		if (OnButtonEvent != null)
		{
			OnButtonEvent(buttonEvent);
		}
	}

	private void SendCustomEvent(string function)
	{
		if (string.IsNullOrEmpty(function))
		{
			return;
		}

		if (eventReceiver != null)
		{
			eventReceiver.SendMessage(function, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			log.Warn(Logger.User.Fendario, "eventReceiver == null. Not sending " + function + " of " + name + ".");
		}
	}
}
