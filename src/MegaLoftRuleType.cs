public enum MegaLoftRuleType
{
    /// <summary>
    /// Role of a loft rule within the sequence it builds.
    /// </summary>
    Start,
    End,
    Filler,
    Regular,
    Placed,
}
