/// <summary>
/// Ad placements: a bottom banner, a top banner or full screen.
/// </summary>
public enum FlurryAdPlacement
{
	BannerBottom,
	BannerTop,
	FullScreen
}
