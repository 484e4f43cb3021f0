/*
 * Forwards a named event to Flurry as a plain logged event.
 */
using UnityEngine;

public class PinchAnalytics {

	public static void StartSubBeacon(string name) {
		Flurry.LogEvent(name);
	}
}
