using UnityEngine;

// The clock shown in slow motion; it only keeps the movement mode TimeMachine sets.
public class ClockMovement : MonoBehaviour
{
	public enum ClockMovementMode
	{
		Dragging,
		Idle
	}

	public ClockMovementMode MovementMode { get; private set; }

	public void SetMovementMode(ClockMovementMode mode)
	{
		MovementMode = mode;
	}
}
