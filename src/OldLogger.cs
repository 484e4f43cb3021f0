using UnityEngine;

public class OldLogger {
	
	// Use this function for debug output
	public static void DebugLog(string message)
	{
		// Forwards the text unchanged to Unity's console, with no level or user tag.
		Debug.Log( message );
	}
}
