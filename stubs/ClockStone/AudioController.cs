// Stand-in for ClockStone's AudioToolkit AudioController: no sound, only the set of playing audio
// ids.
using System.Collections.Generic;

public static class AudioController
{
	static readonly HashSet<string> playing = new HashSet<string>();

	public static void Play(string audioID) { playing.Add(audioID); }

	public static bool Stop(string audioID) { return playing.Remove(audioID); }

	public static bool Stop(string audioID, float fadeOutLength) { return playing.Remove(audioID); }

	public static bool IsPlaying(string audioID) { return playing.Contains(audioID); }
}
