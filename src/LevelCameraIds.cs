/// <summary>
/// Identifiers for the level camera and the two menu cameras.
/// </summary>
public enum LevelCameraIds {
	CamLevel,
	CamMenu,
	CamMenuFadeIn
}
