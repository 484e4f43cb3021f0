/*
 * Bundles a position change, a time difference and an absolute time into one object with public
 * setters.
 */
using UnityEngine;

public class MouseMoveEvent
{
    public MouseMoveEvent(Vector2 positionDiff, float timeDiff, float timeAbsAtEvent)
    {
        this.PositionDiff = positionDiff;
        this.TimeDiff = timeDiff;
        this.TimeAbsAtEvent = timeAbsAtEvent;
    }

    public Vector2 PositionDiff { get; set; }

    public float TimeDiff { get; set; }

    public float TimeAbsAtEvent { get; set; }
}
