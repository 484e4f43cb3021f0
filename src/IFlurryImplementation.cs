/*
 * Contract for an analytics backend: start and stop with an app ID, log plain or timed events, end
 * timed events and log errors.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("TordeRel/IFlurryImplementation")]
interface IFlurryImplementation {
	
	void Start(string flurryAppID);
	void Stop();
	
	void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed);
	void EndTimedEvent(string eventName);
	
	void LogError(string errorId, string message);
	
}
