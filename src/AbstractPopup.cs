/*
 * Base for modal popups. A subclass supplies content through one of the SetBaseContent overloads,
 * which stores either an event handler or a callback delegate and then runs the subclass's
 * OnInitialize. If the component is enabled at Start, it marks a popup as visible in a flag shared
 * by all popups, and it starts listening to menu button input. Enter, Back or a subclass call
 * reaches DismissWithOption, which reports the chosen option, clears the shared flag and destroys
 * the popup's GameObject.
 */
using UnityEngine;


public abstract class AbstractPopup : MonoBehaviour
{
	public delegate void PopupCallBackDelegate(AbstractPopup popup, PopupOption option);

	private IPopupEventHandler popupEventHandler;
	private PopupCallBackDelegate popupCallBackDelegate;


	/// <summary>
	/// static variable shared by all AbstractPopup instances to ensure one shot only semantics
	/// </summary>
	private static bool popupVisible = false;

	public static bool PopupVisible
	{
		get
		{
			return popupVisible;
		}

		set
		{
			popupVisible = value;
		}
	}

	protected readonly Logger log = new Logger(typeof(AbstractPopup));

	public int TagInt { get; set; }

	public string TagString { get; set; }

	private bool IsFullScreenPopup { get; set; }


	protected void SetBaseContent(IPopupEventHandler popupEventHandler, bool isFullscreenPopup = false)
	{
		this.popupEventHandler = popupEventHandler;
		IsFullScreenPopup = isFullscreenPopup;
		Initialize();
	}

	protected void SetBaseContent(PopupCallBackDelegate popupCallBackDelegate, bool isFullscreenPopup = false)
	{
		this.popupCallBackDelegate = popupCallBackDelegate;
		IsFullScreenPopup = isFullscreenPopup;
		Initialize();
	}

	public void Start()
	{
		if (enabled)
		{
			PopupVisible = true;
		}
		GameController.Instance.MenuButtonInput.OnButtonDown += OnMenuInputAction;
	}

	public void OnDestroy()
	{
		// Unsubscribes so the menu input event no longer calls into a destroyed popup.
		GameController.Instance.MenuButtonInput.OnButtonDown -= OnMenuInputAction;
	}


	private void Initialize()
	{
		OnInitialize();
	}


	protected void DismissWithOption(PopupOption popupOption)
	{
		// The interface handler takes precedence: if both were set, only it is notified, and with
		// neither set the dismissal is only logged.
		if (popupEventHandler != null)
		{
			popupEventHandler.OnPopupDismissedWithOption(this, popupOption);
		}
		else if (popupCallBackDelegate != null)
		{
			popupCallBackDelegate(this, popupOption);
		}
		else
		{
			log.Debug(Logger.User.Welvetro, "No popup event handler assigned, popup dismissed without callback");
		}
		
		PopupVisible = false;
		Destroy(gameObject);
	}


	private void OnMenuInputAction(AbstractMenuButtonInput.MenuInputAction inputAction)
	{
		OnMenuInputActionInternal(inputAction);
	}


	protected virtual void OnMenuInputActionInternal(AbstractMenuButtonInput.MenuInputAction inputAction)
	{
		if (inputAction == AbstractMenuButtonInput.MenuInputAction.Enter)
		{
			DismissWithOption(PopupOption.Yes);
		}

		if (inputAction == AbstractMenuButtonInput.MenuInputAction.Back)
		{
			DismissWithOption(PopupOption.No);
		}
	}


	protected abstract void OnInitialize();
}
