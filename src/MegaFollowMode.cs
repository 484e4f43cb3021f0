/// <summary>
/// Follow modes: by Alpha value or by Distance along a path.
/// </summary>
public enum MegaFollowMode
{
    Alpha,
    Distance,
}
