/// <summary>
/// Easing curve names, from bounce through Nice, for animated transitions.
/// </summary>
public enum EaseType {
	bounce,
	InSine,
	InOutSine,
	InOutExpo,
	InOutCirc,
	InQuad,
	OutQuad,
	InOutQuad,
	InOutCubic,
	InOutQuart,
	InQuint,
	OutQuint,
	InOutQuint,
	InBack,
	OutBack,
	InOutBack,
	spring,
	Clerp,
	Lerp,
	Nice,
}
