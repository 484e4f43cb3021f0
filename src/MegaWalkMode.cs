/// <summary>
/// Walk modes: by Alpha value or by Distance along a path.
/// </summary>
public enum MegaWalkMode
{
    Alpha,
    Distance,
}
