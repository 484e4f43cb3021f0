public enum MegaRopeType
{
    /// <summary>
    /// Kind of object a rope is rendered as.
    /// </summary>
    Rope,
    Chain,
    Hose,
    Object,
}
