/// <summary>
/// Receives the option that a popup was dismissed with, plus the popup itself.
/// </summary>
public interface IPopupEventHandler
{
	void OnPopupDismissedWithOption(AbstractPopup popup, PopupOption option);
}
