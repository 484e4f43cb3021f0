/*
 * Builds the highscores URL from an index range and a URL-escaped player and device id, e.g. 0 and
 * 9 give from=0&to=9.
 */
using UnityEngine;

// Request Highscores
public class WSRequestHighscores : WSAbstractRequest
{
	public WSRequestHighscores(int indexFrom, int indexTo, string player, string deviceId) : base(WebserverAction.RequestHighscores, "/highscores.php?from=" + indexFrom.ToString() + "&to=" + indexTo.ToString() + "&player=" + WWW.EscapeURL(player) + "&deviceid=" + WWW.EscapeURL(deviceId))
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
