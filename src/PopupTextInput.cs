using UnityEngine;
using System;


public class PopupTextInput : AbstractPopup
{
	public UILabel labelTitle;
	
	public UILabel labelText;
	
	public UILabel labelButtonOk;

	public UIInput inputPlayerName;

	private TouchScreenKeyboard Keyboard { get; set; }

	public void SetContent(PopupCallBackDelegate popupCallBackDelegate, string title, string text, string initialInputText)
	{
		SetBaseContent(popupCallBackDelegate);
		
		labelTitle.text = title;
		labelText.text = text;
		labelButtonOk.text = Loca.Get("Popup.Option.Ok");
		
		inputPlayerName.text = initialInputText;
		// The popup is enabled before its content is set, so the keyboard opened in OnEnable holds
		// the old text; Update would copy that over the initial text.
		Keyboard = TouchScreenKeyboard.Open(initialInputText);
		// Matches the 15-character cut applied to the keyboard text in Update.
		inputPlayerName.maxChars = DraroviaGlobals.maxPlayerNameLength;
	}


	protected override void OnInitialize()
	{
	}


	/// <summary>
	/// Opens the on-screen keyboard each time the popup is enabled.
	/// </summary>
	public void OnEnable ()
	{
		inputPlayerName.selected = true;
		Keyboard = TouchScreenKeyboard.Open(inputPlayerName.text);
	}

	
	/// <summary>
	/// The keyboard text is copied into the input every frame, so typing into the input any other
	/// way is overwritten.
	/// </summary>
	private void Update()
	{
		if (Keyboard.text.Length > DraroviaGlobals.maxPlayerNameLength)
		{
			Keyboard.text = Keyboard.text.Substring(0, DraroviaGlobals.maxPlayerNameLength);
		}

		inputPlayerName.text = Keyboard.text;

		// The hint label and caret show only while the field is empty.
		if (String.IsNullOrEmpty(inputPlayerName.text))
		{
			labelText.gameObject.SetActive(true);
			inputPlayerName.caratChar = string.Empty;
		}
		else
		{
			labelText.gameObject.SetActive(false);
			inputPlayerName.caratChar = "|";
		}
	}


	public void OnButton (GameObject sender)
	{
		// An empty name cannot be confirmed; the tap is ignored.
		if (!String.IsNullOrEmpty(inputPlayerName.text))
		{
			DismissWithOption(PopupOption.Yes);
		}
	}


	/// <summary>
	/// Back is ignored here, so this popup can only close with a name entered.
	/// </summary>
	protected override void OnMenuInputActionInternal(AbstractMenuButtonInput.MenuInputAction inputAction)
	{
		if (inputAction == AbstractMenuButtonInput.MenuInputAction.Enter)
		{
			if (!String.IsNullOrEmpty(inputPlayerName.text))
			{
				DismissWithOption(PopupOption.Yes);
			}
			else
			{
				// keyboard got closed and typing got stuck. Calling Keyboard.Open again will bring back the keyboard and the last (dirty) input state.
				Keyboard = TouchScreenKeyboard.Open(String.Empty);
			}
		}
	}
}
