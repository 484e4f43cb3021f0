/*
 * Yes/no popup. Each SetContent overload first hands its event handler or callback delegate to
 * SetBaseContent with false, then writes the title and text. Button labels come either from the
 * localized Popup.Option.Yes and Popup.Option.No keys or from strings the caller passes. OnButton
 * maps the pressed object's name to PopupOption.Yes or No and dismisses with it.
 */
using UnityEngine;

public class PopupYesNo : AbstractPopup
{
	public UILabel labelTitle;
	public UILabel labelText;

    public UILabel labelButtonYes;
    public UILabel labelButtonNo;

    public void SetContent(IPopupEventHandler popupEventHandler, string title, string text)
	{
		SetBaseContent(popupEventHandler, false);
		labelTitle.text = title;
		labelText.text = text;

        // The three-argument overloads always use the localized default labels.
        labelButtonYes.text = Loca.Get("Popup.Option.Yes");
        labelButtonNo.text  = Loca.Get("Popup.Option.No");
	}

    public void SetContent(PopupCallBackDelegate popupCallBackDelegate, string title, string text)
    {
        SetBaseContent(popupCallBackDelegate, false);
		labelTitle.text = title;
		labelText.text = text;

        labelButtonYes.text = Loca.Get("Popup.Option.Yes");
        labelButtonNo.text  = Loca.Get("Popup.Option.No");
    }

	public void SetContent(IPopupEventHandler popupEventHandler, string title, string text, string textOptionYes, string textOptionNo)
	{
		SetBaseContent(popupEventHandler, false);
		labelTitle.text = title;
        labelText.text = text;

        // Caller strings go straight onto the buttons without localization, so callers should pass
        // text that is already localized.
        labelButtonYes.text = textOptionYes;
        labelButtonNo.text = textOptionNo;
	}

    public void SetContent(PopupCallBackDelegate popupCallBackDelegate, string title, string text, string textOptionYes, string textOptionNo)
    {
        SetBaseContent(popupCallBackDelegate, false);
        labelTitle.text = title;
		labelText.text = text;

        labelButtonYes.text = textOptionYes;
        labelButtonNo.text = textOptionNo;
    }

    // Inherited popup specific stuff
    protected override void OnInitialize()  {	}

    /// <summary>
    /// The match is on the exact object name, so renaming a button object in the scene breaks its
    /// option. Any other sender name is ignored and the popup stays open.
    /// </summary>
    public void OnButton(GameObject sender)
    {
        if (sender.name == "button_yes")
            DismissWithOption(PopupOption.Yes);
        if (sender.name == "button_no")
            DismissWithOption(PopupOption.No);
    }
	
}
