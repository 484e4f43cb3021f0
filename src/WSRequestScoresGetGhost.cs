/*
 * Builds a GET for ghost data: the escaped udid and player name, the terrain seed, and an optional
 * friends list built by CreateFriendsParameter are appended to the pattern for the ghost path.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Get ghost data
public class WSRequestScoresGetGhost : WSAbstractRequest
{
	public WSRequestScoresGetGhost(string udid, string playername, int terrainSeed, List<string> friendIds = null) : base(WebserverAction.RequestGetGhost, GetUrlPatternWithOptionalTable("/scores_ghost_get.php", true) + "udid=" + WWW.EscapeURL(udid) + "&player=" + WWW.EscapeURL(playername) + "&terrainseed=" + terrainSeed.ToString() + CreateFriendsParameter(friendIds), RequestType.GET)
	{
	}
	
	/// <summary>
	/// Returns an empty string for a null or empty list, so no friends key is sent; otherwise
	/// ["a1","b2"] yields "&amp;friends=a1,b2", with the ids added as given.
	/// </summary>
	private static string CreateFriendsParameter(List<string> friendIds)
	{
		if (friendIds == null || friendIds.Count == 0)
		{
			return string.Empty;
		}
		
		const int sizeLimit = 12;
		
		string friendsParameter = "&friends=";
		
		// The capacity assumes about 12 characters per id; longer ids only make the builder grow.
		StringBuilder friendsStringBuilder = new StringBuilder(friendsParameter.Length + (friendIds.Count * sizeLimit));
		friendsStringBuilder.Append("&friends=");
		
		bool firstId = true;
		foreach (string friendId in friendIds)
		{
			if (firstId)
			{
				firstId = false;
			}
			else
			{
				friendsStringBuilder.Append(",");
			}
			
			friendsStringBuilder.Append(friendId);
		}
		
		return friendsStringBuilder.ToString();
	}
	
	public override void UpdateParameters() {}
}
