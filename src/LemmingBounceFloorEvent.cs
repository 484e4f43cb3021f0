/*
 * Game event for a bounce on the floor, carrying the position given at construction.
 */
using UnityEngine;

public class LemmingBounceFloorEvent : AbstractGameEvent {
	public Vector3 Position {	get; private set; }

	public LemmingBounceFloorEvent(Vector3 position) {
		Position = position;
	}

	public override GameEventType GameEventType {
		get {
			return GameEventType.BounceFloor;
		}
	}
}
