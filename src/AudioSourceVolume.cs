using UnityEngine;

/// <summary>
/// Scales the volume set on the AudioSource in the inspector by the player's saved setting, once at
/// Start only.
/// </summary>
public class AudioSourceVolume : MonoBehaviour
{
	public enum Type
	{
		MUSIC,
		EFFECTS
	}	// otherwise unknown e.g. walking sounds, glass breaking

	public AudioSourceVolume.Type type;

	private void Start()
	{
		// Sources of unknown type keep a factor of 1, which leaves their inspector volume
		// unchanged.
		float currentVolume = 1f;

		if (this.type == Type.MUSIC)
		{
			currentVolume = PlayerPrefs.GetFloat("Options.Music.Volume", 0.6f);
		}
		else if (this.type == AudioSourceVolume.Type.EFFECTS)
		{
			currentVolume = PlayerPrefs.GetFloat("Options.Sound.Volume", 0.8f);
		}


		// Mute all takes precedence over all volume settings
		if (PlayerPrefs.GetInt ("Options.Sound.MuteAll") == 1) {
			audio.volume = 0;
			audio.Stop ();
		} else {
			// This multiplies instead of assigning, so the inspector volume sets each source's
			// level relative to the others.
			audio.volume = audio.volume * currentVolume;
		}

	}
}
