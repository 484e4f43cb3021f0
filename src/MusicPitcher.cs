using UnityEngine;

/// <summary>
/// Lowers the music pitch toward 0.7 and raises it back toward 1.0 at a set speed whenever
/// Time.timeScale changes.
/// </summary>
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
			currentPitch = audio.pitch;

			timeScale = Time.timeScale;

			// timeScale was just set to Time.timeScale, so this comparison is never true and the
			// check below always matches.
			if (timeScale < Time.timeScale)
			{
				pitchDown = true;
				pitchUp = false;
			}

			if (timeScale == Time.timeScale)
			{
				pitchUp = true;
				pitchDown = false;
			}
		}

		if (pitchDown)
		{
			// Uses scaled deltaTime, so the pitch moves slower while the game is slowed. At a
			// speed of 2.5, the full 0.3 range takes 0.12 seconds of scaled time.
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
