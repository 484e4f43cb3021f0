// The answer a popup is dismissed with: Yes for confirm/Enter, No for cancel/Back.
public enum PopupOption
{
	Yes,
	No
}
