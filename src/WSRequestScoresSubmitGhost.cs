/*
 * Packs a ghost submission as a POST with a fixed URL; the run's values, the device id from
 * DeviceHelpers and a Pepper derived from the distance are kept on properties.
 */
using UnityEngine;

// Submit ghost data
public class WSRequestScoresSubmitGhost : WSAbstractRequest
{
	public WSRequestScoresSubmitGhost(string player, float meters, int nrGhostFrames, string ghostData, string socialId, 
		int serializationVersion, int terrainSeed, string clientVersion) : base(WebserverAction.RequestSubmitGhost, 
		GetUrlPatternWithOptionalTable("/scores_ghost_submit.php"), RequestType.POST) 
	{
		Udid = DeviceHelpers.DeviceId;
		Player = player;
		Meters = meters;
		NrGhostFrames = nrGhostFrames;
		
		GhostData = ghostData;

		// Pepper hashes the floored distance as text plus a fixed suffix, e.g. 1234.9 becomes
		// "1234" and -0.5 becomes "-1"; it is computed once here, so later changes to Meters leave
		// it stale.
		Pepper = Syvovio.Common.CryptoTools.MD5(Mathf.FloorToInt(Meters).ToString() + "SUBMIT_GHOST_PEPPER_PLACEHOLDER");
		
		SocialId = socialId;
		
		SerializationVersion = serializationVersion;

		TerrainSeed = terrainSeed;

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
	
	public float Meters
	{
		get;
		set;
	}
	
	public string Pepper
	{
		get;
		set;
	}
	
	public string GhostData
	{
		get;
		set;
	}

	public int NrGhostFrames
	{
		get;
		set;
	}	
	
	public string SocialId
	{
		get;
		set;
	}
	
	public int SerializationVersion
	{
		get;
		set;
	}
	
	public int TerrainSeed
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
