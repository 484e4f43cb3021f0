/// <summary>
/// Default audience levels for a session, from NONE through EVERYONE.
/// </summary>
public enum FacebookSessionDefaultAudience
{
	NONE,
	ONLY_ME,
	FRIENDS,
	EVERYONE
}
