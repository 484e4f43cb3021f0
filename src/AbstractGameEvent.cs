/// <summary>
/// Base type for game events; each subclass reports its kind through GameEventType.
/// </summary>
public abstract class AbstractGameEvent
{
    public abstract GameEventType GameEventType {get;}
}
