public enum MegaAxis
{
    /// <summary>
    /// Axis choice used by the Mega components.
    /// </summary>
    X,
    Y,
    Z,
}
