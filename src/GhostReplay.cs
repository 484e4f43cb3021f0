using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds one recorded flight as an ordered list of samples. It can be filled directly, or parsed
/// from the GhostDTO text.
/// </summary>
public class GhostReplay {

	public const int ghostSerializationVersion = 1;
	private readonly Logger log = new Logger(typeof(GhostReplay));

	private bool isParsed = false;
	private bool isParsingStarted = false;

	private List<GhostSample> ghostReplayFrames = new List<GhostSample>();

	public GhostReplay() {
	}

	public GhostReplay(List<GhostSample> ghostReplayFrames) {
		GhostReplayFrames = new List<GhostSample>();
		if (ghostReplayFrames != null) {
			GhostReplayFrames.AddRange(ghostReplayFrames);
		} else {
			log.Warn(Logger.User.Fendario, "ghostReplayFrames == null");
		}
	}

	public GhostReplay(GhostDTO ghostInfo, bool parseImmediately = true) {
		int numFrames = ghostInfo.NrGhostFrames;
		// Empty samples are created up front so that parsing writes into them by index; the count
		// comes from NrGhostFrames, not from the text.
		GhostReplayFrames = new List<GhostSample>(new GhostSample[numFrames]);
		for(int i=0; i < numFrames; i++) {
			GhostReplayFrames[i] = new GhostSample();
		}

		GhostInfo = ghostInfo;
		// The trailing space makes IndexOf find a separator after the final number too.
		GhostData = ghostInfo.GhostData + " "; // add a char to help find the last number.
		if (parseImmediately == true) {
			ParseGhostFromStringData();
		}

	}

	#region Properties

	public List<GhostSample> GhostReplayFrames {
		get{ return ghostReplayFrames; }
		set{ ghostReplayFrames = value; }
	}

	public GhostDTO GhostInfo {
		get;
		private set;
	}

	string GhostData {
		get;
		set;
	}

	public bool IsParsed {
		get {
			return isParsed;
		}
		set {
			isParsed = value;
		}
	}

	public bool IsParsingStarted {
		get {
			return isParsingStarted;
		}
		set {
			isParsingStarted = value;
		}
	}
	#endregion

	#region methods

	/// <summary>
	/// The text holds space-separated floats, eight per frame in the order x y z rW rX rY rZ t,
	/// with dots as decimal separators whatever the device's culture.
	/// </summary>
	public void ParseGhostFromStringData() {
		if (IsParsingStarted) {
			// parsing has been started already. this is a precaution that the parsing is not started twice (the ghost might be partly parsed twice).
			return;
		}
		try {


			// With null data, IsParsed still becomes true and every frame stays zeroed.
			if (GhostData != null) {
				int numGhostSamples = GhostInfo.NrGhostFrames;
				int startIndex = 0;
				int endIndex; // this is the index of the last character in the next float (incl.), because we also limit it with the next seperator afterwards
				int numPropertiesPerFrame = 8; // x y z rW rX rY rZ t
				float[] floats = new float[numPropertiesPerFrame]; //x y z rW rX rY rZ t
				for (int frameIndex = 0; frameIndex < numGhostSamples; frameIndex++) {
					GhostSample curFrame = GhostReplayFrames[frameIndex];
					for (int propertyIndex = 0; propertyIndex < numPropertiesPerFrame; propertyIndex++) {
						// If the text holds fewer numbers than expected, IndexOf returns -1 and
						// Substring throws. Frames already written keep their values, and IsParsed
						// stays false.
						endIndex = GhostData.IndexOf(" ", startIndex);
						floats[propertyIndex] = float.Parse(GhostData.Substring(startIndex, endIndex - startIndex), CultureInfo.InvariantCulture);
						startIndex = endIndex + 1; //Dont jump to far
					}
					curFrame.pX = floats[0];
					curFrame.pY = floats[1];
					curFrame.pZ = floats[2];
					curFrame.rW = floats[3];
					curFrame.rX = floats[4];
					curFrame.rY = floats[5];
					curFrame.rZ = floats[6];
					curFrame.tAbs = floats[7];
				}
			}
			else {
				log.Warn(Logger.User.Welvetro, "Ghost data is null");
			}
			IsParsed = true;
		} catch(Exception e) {
			log.Error(Logger.User.Welvetro, "Caught exception while trying to parse ghost data: " + e.ToString());
		}
	}

	/// <summary>
	/// The fps figure is the frame count over the duration, so 60 frames over 2 s reports 30. A
	/// zero duration reports 0 to avoid dividing by zero.
	/// </summary>
	public override string ToString() {
		float theTime = 0f;
		int numFrames = GhostReplayFrames.Count;
		if(numFrames >= 1) {
			theTime = GhostReplayFrames[numFrames-1].TimeAbsSinceStart - GhostReplayFrames[0].TimeAbsSinceStart;
		}
		int fps = 0;
		if(theTime > float.Epsilon) {
			fps = Mathf.RoundToInt(numFrames / theTime);
		}
		return "GhostReplay: numFrames = " + numFrames.ToString() + ", fps = "+fps.ToString() + ", duration = " + theTime.ToString();
	}
	#endregion
}
