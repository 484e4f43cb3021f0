/*
 * Prepares a POST stats upload whose URL carries no query values; the device id, player name,
 * event list, client version and a derived Pepper are held on properties.
 */
using System.Collections.Generic;

public class WSRequestGameStatsUpload : WSAbstractRequest
{
	public WSRequestGameStatsUpload(string udid, string playerName, List<GameStatsEvent> events, string clientVersion) : base(WebserverAction.RequestGameStatsUpload, GetUrlPatternWithOptionalTable("/gs.php"),
		RequestType.POST)
	{
		Udid = udid;
		Player = playerName;
		Events = events;
		ClientVersion = clientVersion;
		// Pepper hashes udid, a fixed middle string and playerName in that order, so changing Udid
		// or Player later leaves it stale.
		Pepper = Syvovio.Common.CryptoTools.MD5(udid + "GAME_STATS_PEPPER_PLACEHOLDER" + playerName);
	}

	public string Udid
	{
		get;
		set;
	}

	public string Player
	{
		get;
		set;
	}

	public string Pepper
	{
		get;
		set;
	}

	public string ClientVersion
	{
		get;
		set;
	}

	public List<GameStatsEvent> Events
	{
		get;
		set;
	}
	
	public override void UpdateParameters()
	{
	}
}
