/*
 * Receives ghosts in two parts. The raw-text hook cuts the concatenated ghost data out of the
 * reply and splits it at semicolons, and the JSON hook pairs those pieces by index with the
 * entries of the Ghosts array. Each paired GhostDTO then becomes a GhostReplay.
 * BeforeResponseDeserialized must run first on the same instance; otherwise a non-empty Ghosts
 * array finds no data pieces and no replays are built.
 */
using System.Collections;
using System.Collections.Generic;

public class GhostDTO
{
	public GhostDTO(string player, int nrGhostFrames, string ghostData, string socialId, int serializationVersion)
	{
		Player = player;
		NrGhostFrames = nrGhostFrames;
		GhostData = ghostData;
		SocialId = socialId;
		SerializationVersion = serializationVersion;
	}

	public string Player
	{
		get;
		set;
	}
	
	public int NrGhostFrames
	{
		get;
		set;
	}
	
	public string GhostData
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
}

public class WSResponseScoresGetGhost : WSAbstractResponse
{
	public WSResponseScoresGetGhost() : base(true)
	{
		Ghosts = new List<GhostDTO>();
		GhostsInternalData = new List<string>();
		GhostsReplays = new List<GhostReplay>();
	}

	protected static readonly Logger log = new Logger(typeof(WSResponseScoresGetGhost));

	/// <summary>
	/// Caps how many data pieces are taken; with 12 ghosts only 10 pieces are kept, the counts
	/// differ and no replays are built.
	/// </summary>
	const int maxParsedGhosts = 10;

	private List<GhostDTO> Ghosts
	{
		get;
		set;
	}

	private List<string> GhostsInternalData
	{
		get;
		set;
	}

	public List<GhostReplay> GhostsReplays
	{
		get;
		private set;
	}
			
	public override string BeforeResponseDeserialized(string rawResponse)
	{
		string finalResponseTextForUnityParser = rawResponse;

		string pattern = "\"ConcatenatedGhostData\":\"";
		// The data must come before TimeTaken, because a reversed order gives a negative length
		// and Substring throws. For "ConcatenatedGhostData":"aaa;bbb;","TimeTaken":5 the section
		// is aaa;bbb;, which stops short of the closing quote before the comma.
		int start = rawResponse.IndexOf(pattern);
		int end = rawResponse.IndexOf(",\"TimeTaken\"");

		if(start >= 0 && end >= 0)
		{
			string section = rawResponse.Substring(start + pattern.Length, end - 1 - (start + pattern.Length));

			// Removes everything from the key's opening quote through the comma before TimeTaken,
			// so the comma before the key now leads straight to "TimeTaken" and the remaining JSON
			// stays well formed.
			finalResponseTextForUnityParser = rawResponse.Remove(start, (end - start) + 1);

			int startPos = 0;
			int dataIndex = 0;

			for(int i = 0; i < maxParsedGhosts; i++)
			{
				// Only text that ends in a semicolon is taken: aaa;bbb; gives aaa and bbb, and a
				// trailing piece with no semicolon is dropped.
				dataIndex = section.IndexOf(";", startPos);
				if(dataIndex < 0)
				{
					break;
				}
				GhostsInternalData.Add(section.Substring(startPos, dataIndex - startPos));
				startPos = dataIndex + 1;
			}
		}

		return finalResponseTextForUnityParser;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		Ghosts = new List<GhostDTO>();

		var ghostsArraylist = JSONTools.GetArrayList(jsonHashtable, "Ghosts");

		if (ghostsArraylist != null)
		{
			// Pairing is by index, so a count mismatch drops every ghost rather than attaching
			// data to the wrong entry.
			if (ghostsArraylist.Count == GhostsInternalData.Count)
			{
				for (int i = 0; i < ghostsArraylist.Count; i++)
				{
					var ghostsHashtable = ghostsArraylist[i] as Hashtable;
					// A non-hashtable entry is skipped, but i still advances, so later entries
					// stay aligned with their data pieces.
					if (ghostsHashtable != null)
					{
						string ghostData = GhostsInternalData[i];
						string ghostPlayer = JSONTools.GetString(ghostsHashtable, "Player");
						int nrGhostFrames = JSONTools.GetInt(ghostsHashtable, "NrGhostFrames");
						string socialId = JSONTools.GetString(ghostsHashtable, "SocialId");
						int serializationVersion = JSONTools.GetInt(ghostsHashtable, "SerializationVersion");
						
						var ghostDTO = new GhostDTO(ghostPlayer, nrGhostFrames, ghostData, socialId, serializationVersion);
						
						Ghosts.Add(ghostDTO);
					}
					else
					{
						log.Error(Logger.User.Fendario, "ghostsHashtable == null. Investigate.");
					}
				}
			}
			else
			{
				log.Error(Logger.User.Fendario, "ghostsArraylist.Count != GhostsInternalData.Count. " +
					"Not creating replay data.");
			}
		}

		RBProfiler.StoreTime();
		
		string profilingMessage = "Parsing data of " + Ghosts.Count + " ghost(s) took: ";
		
		GhostsReplays = new List<GhostReplay>();
		
		foreach(var ghost in Ghosts)
		{
			var ghostReplay = new GhostReplay(ghost);
			
			// Empty replays only trigger a warning and are still added, so GhostsReplays keeps one
			// entry per paired ghost.
			if( (ghostReplay == null) ||
				(ghostReplay.GhostReplayFrames == null) ||
				ghostReplay.GhostReplayFrames.Count == 0)
			{
				log.Warn(Logger.User.Fendario, "Replay is empty");
			}
			
			GhostsReplays.Add(ghostReplay);
		}

		RBProfiler.LogTimeSinceStore(Logger.User.Fendario, profilingMessage);
	}
}
