/// <summary>
/// What happens past the end: Loop, Clamp or PingPong.
/// </summary>
public enum MegaRepeatMode
{
    Loop,
    Clamp,
    PingPong,
}
