public enum MegaRepeatMode
{
    /// <summary>
    /// Behaviour past the ends: loop, clamp or ping-pong.
    /// </summary>
    Loop,
    Clamp,
    PingPong,
}
