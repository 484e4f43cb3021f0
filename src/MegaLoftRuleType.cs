/// <summary>
/// Loft rule roles: Start, End, Filler, Regular and Placed pieces.
/// </summary>
public enum MegaLoftRuleType
{
    Start,
    End,
    Filler,
    Regular,
    Placed,
}
