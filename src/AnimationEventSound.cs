/*
 * Plays the clip whose audioClips index is given as the animation event's string parameter.
 */
using UnityEngine;

public class AnimationEventSound: MonoBehaviour {
	public AudioClip[] audioClips;
	
	public void OnAnimationEvent(AnimationEvent animEvent)
	{
        // A non-numeric or out-of-range parameter throws here, and nothing plays.
        AudioClip clip = audioClips[int.Parse(animEvent.stringParameter)];
        audio.PlayOneShot(clip);
	}
}
