/*
 * Packs a finished run as a POST with a fixed URL: the caller's values, the device id, the device
 * model and operating system from Unity's SystemInfo, and a distance-based Pepper are held on
 * properties.
 */
using System;
using UnityEngine;

using Syvovio.Common;

public class WSRequestScoresSubmitRun : WSAbstractRequest
{
	public WSRequestScoresSubmitRun(string player, int playerLevel, float meters, float flightDuration, int coinsCollected, bool dead, string deathCause, string landingSection, string socialId, string clientVersion) : base(WebserverAction.RequestSubmitRun, 
		GetUrlPatternWithOptionalTable("/scores_run_submit.php"), RequestType.POST) 
	{
		Udid = DeviceHelpers.DeviceId;
		Player = player;
		PlayerLevel = playerLevel;
		Meters = meters;
		FlightDuration = flightDuration;
		CoinsCollected = coinsCollected;
		// Only the floored meters feed the hash, e.g. 87.6 gives "87" plus the fixed suffix;
		// coins, duration and level are not covered, and setting Meters later does not recompute
		// it.
		Pepper = CryptoTools.MD5(Mathf.FloorToInt(Meters).ToString() + "SUBMIT_RUN_PEPPER_PLACEHOLDER");
		// The device model and OS are read once, at construction.
		DeviceModel = SystemInfo.deviceModel;
		OperatingSystem = SystemInfo.operatingSystem;
		Dead = dead;
		DeathCause = deathCause;
		LandingSection = landingSection;
		SocialId = socialId;

		ClientVersion = clientVersion;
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
	
	public int PlayerLevel
	{
		get;
		set;
	}
	
	public float Meters
	{
		get;
		set;
	}
	
	public float FlightDuration
	{
		get;
		set;
	}
	
	public int CoinsCollected
	{
		get;
		set;
	}
	
	public string Pepper
	{
		get;
		set;
	}
	
	public string DeviceModel
	{
		get;
		set;
	}
	
	public string OperatingSystem
	{
		get;
		set;
	}



	public bool Dead
	{
		get;
		set;
	}
	
	public string DeathCause
	{
		get;
		set;
	}
	
	public string LandingSection
	{
		get;
		set;
	}
	
	public string SocialId
	{
		get;
		set;
	}

	public string ClientVersion
	{
		get;
		set;
	}

	public override void UpdateParameters()
	{
	}
}
