public enum MegaWalkMode
{
    /// <summary>
    /// Whether walking is driven by alpha or by distance.
    /// </summary>
    Alpha,
    Distance,
}
