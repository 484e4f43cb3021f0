/*
 * Builds the stages request as a fixed path with the platform and the URL-escaped Unity version;
 * UpdateParameters adds nothing.
 */
using UnityEngine;

// Request game stages
public class WSRequestGameStages : WSAbstractRequest
{
	public WSRequestGameStages(string platformId, string unityVersion) : base(WebserverAction.RequestGameStages, "/stages.php?platform=" + 
		platformId + "&unityVersion=" + WWW.EscapeURL(unityVersion))
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
