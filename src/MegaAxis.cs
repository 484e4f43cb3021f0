/// <summary>
/// The three coordinate axes X, Y and Z as choices.
/// </summary>
public enum MegaAxis
{
    X,
    Y,
    Z,
}
