/*
 * Plays back up to four recorded ghost runs as on-screen characters. Awake builds a fixed pool of
 * ghost characters under one root object. SetGhostReplays stops playback, stores the replays and
 * queues the unparsed ones, and Update parses one queued replay per frame, skipping playback on
 * that frame. After Play, each frame places each ghost by interpolating between the two recorded
 * samples around its own time-shifted playback time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GhostPlayer : MonoBehaviour {
	// Logger
	private readonly Logger log = new Logger(typeof(GhostPlayer));

	/// <summary>
	/// Size of the ghost pool; Update and OnPlayStarted drive at most this many replays, and any
	/// further replays are not shown.
	/// </summary>
	const int numGhostCharacters = 4;

	public GhostLemming ghostCharacterPrefab;

	#region Properties
	/// <summary>
	/// Time.time at which the current playback began; each ghost's playback time is measured from
	/// here.
	/// </summary>
	private float PlaybackTimeAbsStart {
		get;
		set;
	}
	
	private List<GhostReplay> GhostReplays {
		get;
		set;
	}
	
	private List<GhostLemming> GhostLemmings {
		get;
		set;
	}
	
	/// <summary>
	/// Per-ghost shift in seconds subtracted from playback time; OnPlayStarted sets each to a
	/// random value between -0.5 and 0.5 so the ghosts do not move in lockstep.
	/// </summary>
	private List<float> PlaybackTimeOffsets {
		get;
		set;
	}
	
	/// <summary>
	/// Per-ghost sample index found on the previous frame; the search for the current sample starts
	/// here, so it is reset to 0 whenever playback restarts.
	/// </summary>
	private List<int> PlaybackLastFrameIndices {
		get;
		set;
	}
	
	// holds the instantiated ghosts
	private GameObject GhostsRootGO {
		get;
		set;
	}
	
	private bool IsPlaying {
		get;
		set;
	}

	/// <summary>
	/// Replays waiting to be parsed; Update pops one per frame so the parsing cost is spread over
	/// several frames.
	/// </summary>
	private Stack<GhostReplay> GhostReplaysToParse {
		get;
		set;
	}
	
	#endregion
	
	#region MonoBehaviour_methods
	
	public void Awake() {
		GhostReplaysToParse = new Stack<GhostReplay>();
		GhostReplays = new List<GhostReplay>();
		GhostLemmings = new List<GhostLemming>();
		PlaybackTimeOffsets = new List<float>();
		PlaybackLastFrameIndices = new List<int>();
		GhostsRootGO = new GameObject("ghosts");
		
		// Runs after the lists and GhostsRootGO exist, since each new ghost is parented to the
		// root and gets one entry in each per-ghost list.
		InstantiateGhosts();
	}
	
	public void Start() {
		IsPlaying = false;
		PlaybackTimeAbsStart = 0f;
	}

	public void Update () {
		// While any replay is still queued, one is parsed and the frame ends here, so no ghost
		// moves until the queue is empty.
		if (GhostReplaysToParse.Count > 0) {
			GhostReplay ghostReplayToParse = GhostReplaysToParse.Pop();
			ghostReplayToParse.ParseGhostFromStringData();
			return;
		}

		if (IsPlaying) {
			for(int i = 0; i < GhostReplays.Count; i++) {
				if (i >= numGhostCharacters) {
					break;
				}

				// Example: playback started at Time.time 10, now 12.3, offset 0.2 gives 2.1 s; a
				// negative result is clamped to 0 so the first sample is shown.
				float playbackTimeAbs = Time.time - PlaybackTimeAbsStart;
				playbackTimeAbs -= PlaybackTimeOffsets[i];
				if(playbackTimeAbs < 0) {
					playbackTimeAbs = 0;
				}
				
				GhostReplay ghostReplay = GhostReplays[i];
				GhostLemming ghostCharacter = GhostLemmings[i];
				
				if (ghostReplay != null && ghostCharacter != null) {
					List<GhostSample> ghostFrames = ghostReplay.GhostReplayFrames;
					
					if (ghostReplay != null && ghostFrames != null && ghostFrames.Count > 0) {
						int lastFrameIndex = PlaybackLastFrameIndices[i];
						// The search only moves forward from the last index, so playback time must
						// not jump backwards without resetting PlaybackLastFrameIndices.
						int currentFrameIndex = GetCurrentFrameIndex(ghostReplay, playbackTimeAbs, lastFrameIndex);
						PlaybackLastFrameIndices[i] = currentFrameIndex;
						
						GhostSample theFrame = ghostFrames[currentFrameIndex];
						
						Vector3 posToApply = Vector3.zero;
						Quaternion rotToApply = Quaternion.identity;
						
						if (currentFrameIndex + 1 <= ghostFrames.Count-1) {
							GhostSample nextFrame = ghostFrames[currentFrameIndex+1];
							
							float lerpRatio = 0;
							// A zero or negative gap between samples would divide by zero, so the
							// ratio then stays 0. Example: samples at 2.0 and 2.5 with playback at
							// 2.1 give a ratio of 0.2.
							if (nextFrame.TimeAbsSinceStart > theFrame.TimeAbsSinceStart) {
								// calculate percentage of lerping between the two frames.  0% = all the first frame, 100% = all the second frame
								lerpRatio = (playbackTimeAbs - theFrame.TimeAbsSinceStart) / (nextFrame.TimeAbsSinceStart - theFrame.TimeAbsSinceStart);
							}
							
							// calculate the pos and rotation by lerping between two frames
							posToApply = Vector3.Lerp(theFrame.Position, nextFrame.Position, lerpRatio);
							// Both Lerp calls clamp the ratio to 0..1.
							rotToApply = Quaternion.Lerp(theFrame.Rotation, nextFrame.Rotation, lerpRatio);
						} else {
							// don't try to lerp if there isn't a next frame
							posToApply = theFrame.Position;
							rotToApply = theFrame.Rotation;
						}

						// Each ghost is shifted by its index plus one along z, so ghost 0 moves 1
						// unit and ghost 3 moves 4 units.
						ghostCharacter.transform.position = posToApply + new Vector3(0,0, i+1);
						// Only the lemmingBase child is rotated; the root object's rotation is
						// left unchanged.
						ghostCharacter.lemmingBase.transform.rotation = rotToApply;
					}
					
				} else {
					log.Error(Logger.User.Fendario, "ghostReplay == null || ghostCharacter == null");
				}
			}
		}
	}
	
	#endregion
	
	#region methods
	
	/// <summary>
	/// Returns the last sample whose time is at or before playbackTimeAbs, scanning up from
	/// lastFrameIndex. Example: times 0, 0.1, 0.2 with playback 0.15 return 1. It returns 0 for a
	/// null replay or frame list, and also when the sample at lastFrameIndex is already later than
	/// the playback time.
	/// </summary>
	private int GetCurrentFrameIndex(GhostReplay ghostReplay, float playbackTimeAbs, int lastFrameIndex) {
		int ret = 0;
		
		if(ghostReplay != null) {
			
			List<GhostSample> frames = ghostReplay.GhostReplayFrames;
			if (frames != null) {
				
				for(int i = lastFrameIndex; i < frames.Count; i++) {
					if(frames[i].TimeAbsSinceStart > playbackTimeAbs) {
						break;
					}
					ret = i;
				}
			}
		}
		return ret;
	}
	
	/// <summary>
	/// If already playing, playback restarts from the beginning; with no replays set, nothing
	/// starts.
	/// </summary>
	public void Play() {
		if (IsPlaying) {
			Stop();
		}
		
		if(!IsPlaying && GhostReplays != null && GhostReplays.Count > 0) {
			OnPlayStarted();
			
			IsPlaying = true;
		}
	}
	
	public void Stop() {
		if (IsPlaying) {
			OnPlayStopped();
			
			IsPlaying = false;
		}
	}

	/// <summary>
	/// Destroys any existing ghosts, then builds a fresh pool with the three per-ghost lists
	/// rebuilt in step, so index i refers to the same ghost in each.
	/// </summary>
	private void InstantiateGhosts() {
		if (GhostLemmings != null) {
			foreach (GhostLemming ghostCharacter in GhostLemmings) {
				if (ghostCharacter != null) {
					Destroy(ghostCharacter.gameObject);
				}
			}
		}
		
		GhostLemmings = new List<GhostLemming>();
		PlaybackTimeOffsets = new List<float>();
		PlaybackLastFrameIndices = new List<int>();
		
		for(int i = 0; i < numGhostCharacters; i++) {
			GhostLemming ghostLemming = Instantiate(ghostCharacterPrefab) as GhostLemming;
			ghostLemming.transform.parent = GhostsRootGO.transform;
			if (ghostLemming != null) {
				GhostLemmings.Add(ghostLemming);
				PlaybackTimeOffsets.Add(0f);
				PlaybackLastFrameIndices.Add(0);

				ghostLemming.transform.position = new Vector3(-10,-10,0);
			} else {
				log.Error(Logger.User.Fendario, "ghostLemming == null");
			}
		}
	}
	
	/// <summary>
	/// Parks every ghost at (-10,-10,0). For each shown replay it sets the name label, a random
	/// time offset and frame index 0, then records the start time.
	/// </summary>
	private void OnPlayStarted() {
		if(GhostReplays != null) {

			// check whether we have that many ghost characters
			if (GhostReplays.Count > GhostLemmings.Count) {
				log.Warn(Logger.User.Fendario, "GhostReplays.Count (" + GhostReplays.Count + ") > GhostLemmings.Count (" + GhostLemmings.Count + "). " +
				         "The number of downloaded ghosts is bigger than the number of pre-instantiated ghost prefabs.");
			}

			foreach (GhostLemming ghostCharacter in GhostLemmings) {
				ghostCharacter.transform.position = new Vector3(-10,-10,0);
			}
			
			for(int i = 0; i < GhostReplays.Count; i++) {
				if (i >= numGhostCharacters) {
					break;
				}

				GhostLemmings[i].labelGhostName.text = GhostReplays[i].GhostInfo.Player;
				
				PlaybackTimeOffsets[i] = Random.Range(-0.5f,0.5f);
				PlaybackLastFrameIndices[i] = 0;
			}
		}

		// This is set even when GhostReplays is null.
		PlaybackTimeAbsStart = Time.time;
	}
	
	private void OnPlayStopped() {
	}
	
	/// <summary>
	/// Stops playback and does not restart it, so Play must be called afterwards. A null or empty
	/// list is rejected and the previous replays stay. Otherwise any earlier parse queue is
	/// discarded and only replays not yet marked IsParsed are queued.
	/// </summary>
	public void SetGhostReplays(List<GhostReplay> ghostReplays) {
		Stop();
		
		if(ghostReplays != null && ghostReplays.Count > 0) {
			GhostReplays = ghostReplays;
			GhostReplaysToParse.Clear();
			foreach (GhostReplay ghostReplay in GhostReplays) {
				if (!ghostReplay.IsParsed) {
					// push for parsing asynchronously
					GhostReplaysToParse.Push(ghostReplay);
				}
			}
		} else {
			log.Error(Logger.User.Fendario, "ghostReplays is null or empty. Not setting new ghost.");
		}
	}
	#endregion
}
