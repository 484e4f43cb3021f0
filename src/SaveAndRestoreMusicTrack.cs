/*
 * Saves the music position to PlayerPrefs when asked. Once the track plays, it jumps to that
 * position if the clip is long enough.
 */
using UnityEngine;

public class SaveAndRestoreMusicTrack : MonoBehaviourCachedComponents {

	private float timeInTrack;
	public bool restore = true;

	public void Start() {
		timeInTrack = PlayerPrefs.GetFloat("Music.TrackPosition");
		// A missing value reads as 0 and becomes 1 second.
		if(timeInTrack == 0) {
			timeInTrack = 1f;
		}

	}

	public void Update() {
		if(restore) {
			if(audio.isPlaying) {
				if(audio.clip.length > timeInTrack) {
					audio.time = timeInTrack;
				}
				restore = false;
			}

		}
	}

	public void SaveMusicTrackPosition() {
		PlayerPrefs.SetFloat("Music.TrackPosition",audio.time);
	}

}
