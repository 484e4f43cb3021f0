/*
 * Bends the audio pitch toward 0.7 when Time.timeScale drops and back toward 1.0 when it rises.
 * The pitch moves at the set speeds per scaled second until it reaches the limit.
 */
using UnityEngine;

public class MusicPitcher : MonoBehaviour
{
	public float pitchDownSpeed = 2.5F;
	public float pitchUpSpeed = 2.5F;

	private static float minPitch = 0.7F;
	private static float maxPitch = 1.0F;

	private AudioSource cachedAudio;
	private float timeScale;
	private bool pitchDown;
	private bool pitchUp;
	private float currentPitch;

	public new AudioSource audio
	{
		get
		{
			if (cachedAudio == null)
			{
				cachedAudio = base.audio;
			}

			return cachedAudio;
		}
	}

	public void Start()
	{
		timeScale = Time.timeScale;
		pitchDown = false;
	}

	public void Update()
	{
		if (timeScale != Time.timeScale)
		{
			// Starts from the pitch now playing, so a reversal partway through a slide continues
			// from there.
			currentPitch = audio.pitch;

			// A lower time scale than before lowers the pitch, a higher one raises it back.
			if (Time.timeScale < timeScale)
			{
				pitchDown = true;
				pitchUp = false;
			}

			if (Time.timeScale > timeScale)
			{
				pitchUp = true;
				pitchDown = false;
			}

			timeScale = Time.timeScale;
		}

		if (pitchDown)
		{
			// Time.deltaTime scales with timeScale, so at timeScale 0 the pitch holds still. At
			// speed 2.5 and a delta of 0.02, the pitch drops by 0.05 per frame.
			currentPitch -= ( pitchDownSpeed * Time.deltaTime);
			audio.pitch = Mathf.Clamp(currentPitch, minPitch, maxPitch);

			if (audio.pitch == minPitch)
				pitchDown = false;
		}

		if (pitchUp)
		{
			currentPitch += ( pitchUpSpeed * Time.deltaTime);
			audio.pitch = Mathf.Clamp(currentPitch, minPitch, maxPitch);

			if (audio.pitch == maxPitch)
				pitchUp = false;
		}
	}
}
