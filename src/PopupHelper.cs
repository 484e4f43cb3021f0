/*
 * Creates popups from prototype components assigned in the inspector. Every Show method goes
 * through ShowPopup, which refuses while AbstractPopup.PopupVisible is set; otherwise it clones
 * the prototype, activates it and parents it under the UI camera with the prototype's local
 * position and scale. The typed wrappers then cast the clone and pass their content and callback
 * to its SetContent. A failed cast or a refused popup yields null, and no content is set.
 */
using UnityEngine;



public class PopupHelper : MonoBehaviour
{
	private GameObject uiCamera;

	public AbstractPopup popupYesNoPrototype;

	public AbstractPopup popupOkPrototype;

	public AbstractPopup popupTextInputPrototype;

	public AbstractPopup popupStarsDescription;

	public AbstractPopup popupToyboxMessagePrototype;

	private readonly Logger log = new Logger(typeof(PopupHelper));

	private GameObject UiCamera
	{
		get
		{
			// Cached after the first successful lookup; the level UI camera is tried first, then
			// the menu UI camera.
			if (uiCamera == null)
			{
				uiCamera = GameObject.Find(SceneHierarchy.pathUiCameraLevel);
			}

			if (uiCamera == null)
			{
				uiCamera = GameObject.Find(SceneHierarchy.pathUiCameraMenu);
			}

			return uiCamera;
		}
	}


	public AbstractPopup ShowPopupYesNo()
	{
		return ShowPopup(popupYesNoPrototype);
	}


	public AbstractPopup ShowPopupOk(IPopupEventHandler popupEventHandler, string title, string text)
	{
		var popupInstance = ShowPopup(popupOkPrototype) as PopupOk;
		if (popupInstance != null)
		{
			popupInstance.SetContent(popupEventHandler, title, text);
		}
		return popupInstance;
	}


	/// <summary>
	/// Small copy of a normal popup for single message texts - e.g. output for true or false question.
	/// </summary>
	/// <returns>The instance of the popup after it was added.</returns>
	/// <param name="popupCallBackDelegate">The popup call back delegate.</param>
	/// <param name="title">Title.</param>
	/// <param name="text">Text.</param>
	public AbstractPopup ShowPopupToyboxMessage(AbstractPopup.PopupCallBackDelegate popupCallBackDelegate, string title, string text)
	{
		// Title and text are joined with a newline into one message, and the title label is left
		// empty.
		return ShowPopupToyboxMessage(popupCallBackDelegate, title + "\n" + text);
	}
	
	public AbstractPopup ShowPopupToyboxMessage(AbstractPopup.PopupCallBackDelegate popupCallBackDelegate, string text)
	{
		var popupInstance = ShowPopup(popupToyboxMessagePrototype) as PopupOk;
		if (popupInstance != null)
			popupInstance.SetContent(popupCallBackDelegate, string.Empty, text);
		return popupInstance;
	}
	
	
	public AbstractPopup ShowPopupOk(AbstractPopup.PopupCallBackDelegate popupCallBackDelegate, string title, string text)
	{
		var popupInstance = ShowPopup(popupOkPrototype) as PopupOk;
		if (popupInstance != null)
			popupInstance.SetContent(popupCallBackDelegate, title, text);
		return popupInstance;
	}


	public AbstractPopup ShowPopupOk(string title, string text)
	{
		// The cast selects the IPopupEventHandler overload; with no handler, dismissal is only
		// logged.
		return ShowPopupOk((IPopupEventHandler)null, title, text);
	}


	public AbstractPopup ShowPopupTextInput(AbstractPopup.PopupCallBackDelegate popupCallBackDelegate, string title, string text, string initialInputText)
	{
		var popupInstance = ShowPopup(popupTextInputPrototype) as PopupTextInput;
		if (popupInstance != null)
			popupInstance.SetContent(popupCallBackDelegate, title, text, initialInputText);
		return popupInstance;
	}


	public AbstractPopup ShowPopupStarsDescription(AbstractPopup.PopupCallBackDelegate popupCallBackDelegate, PopupStarsDescription.StarType starType)
	{
		var popupInstance = ShowPopup(popupStarsDescription) as PopupStarsDescription;
		if (popupInstance != null)
		{
			popupInstance.SetContent(popupCallBackDelegate, starType);
		}
		return popupInstance;
	}


	private AbstractPopup ShowPopup(AbstractPopup popupPrototype)
	{
		// Only one popup may exist at a time; the flag is cleared when a popup is dismissed.
		if (AbstractPopup.PopupVisible)
		{
			log.Error(Logger.User.Fendario, "Cannot show more than 1 popup at the same time. Returning null.");
			return null;
		}

		AbstractPopup popupInstance = Instantiate(popupPrototype) as AbstractPopup;

		if (popupInstance != null)
		{
			// Named popup_ plus the prototype's ToString text.
			popupInstance.name = "popup_" + popupPrototype.ToString();

			NGUITools.SetActive(popupInstance.gameObject, true);
			popupInstance.transform.parent = UiCamera.transform;
			popupInstance.transform.localPosition = popupPrototype.transform.localPosition;
			popupInstance.transform.localScale = popupPrototype.transform.localScale;
		}

		return popupInstance;
	}

	/// <summary>
	/// A no-op callback for callers that must pass a delegate but need no reaction.
	/// </summary>
	public static void OnPopupDummyCallback(AbstractPopup popup, PopupOption option)
	{
	}
}
