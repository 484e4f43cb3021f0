// Stand-in for UnityEngine audio and particles: AudioSource, AudioClip, AudioListener,
// ParticleSystem, ParticleEmitter (holders with play timers, no sound or particles).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	// Plays until Stop or until its clip's length has passed (unless looping); time is scaled game
	// time.
	public class AudioSource : Behaviour
	{
		float startTime = float.NegativeInfinity;
		bool playing;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get { return playing && (loop || clip == null || time < clip.length); } }
		public float time
		{
			get { return playing ? Time.time - startTime : 0f; }
			set { startTime = Time.time - value; }
		}
		public void Play() { playing = true; startTime = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// Plays until Stop or until duration has passed (unless looping).
	public class ParticleSystem : Component
	{
		float startTime;
		bool playing;
		public float duration = 1f, startDelay;
		public bool loop;
		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }
		public float time { get { return isPlaying ? Time.time - startTime : 0f; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; startTime = Time.time; if (withChildren) foreach (ParticleSystem p in ChildSystems()) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (ParticleSystem p in ChildSystems()) p.Stop(false); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		ParticleSystem[] ChildSystems() { return Array.FindAll(GetComponentsInChildren<ParticleSystem>(true), p => p != this); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
	}
}
