/*
 * Builds the news request URL: the pattern for /game_news.php is followed directly by platform,
 * the URL-escaped client version and languageId.
 */
using UnityEngine;

// Request game news
public class WSRequestGameNews : WSAbstractRequest
{
	public WSRequestGameNews(string platformId, string clientVersion, string languageId) : base(WebserverAction.RequestGameNews, 
		GetUrlPatternWithOptionalTable("/game_news.php", true) + 
		"platform=" + platformId + "&clientVersion=" + WWW.EscapeURL(clientVersion) + "&languageId=" + languageId)
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
