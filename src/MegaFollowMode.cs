public enum MegaFollowMode
{
    /// <summary>
    /// Whether following is driven by alpha or by distance.
    /// </summary>
    Alpha,
    Distance,
}
