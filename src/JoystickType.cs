/// <summary>
/// Controller kinds, with none as the value for no controller.
/// </summary>
public enum JoystickType {
	ps3,
	ps2,
	xbox,
	ouya,
	usb,
	none
}
