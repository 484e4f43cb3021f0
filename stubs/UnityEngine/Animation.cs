// Stand-in for UnityEngine: legacy animation (clips with a length and events, states, the Animation
// component); transforms are not animated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public string functionName, stringParameter;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt)
		{
			int i = 0;
			while (i < events.Count && events[i].time <= evt.time) i++;
			events.Insert(i, evt);
		}
	}

	public class AnimationState
	{
		float t;
		internal float fired = -1f;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		// Events at times after the one set fire when it is passed.
		public float time { get { return t; } set { t = value; fired = value > 0f ? value : -1f; } }

		internal AnimationState(AnimationClip clip, string name, WrapMode mode)
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
			wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : mode;
		}

		// Moves the time on; collects the events passed; a Once clip that reaches its end stops and
		// rewinds.
		internal void Advance(float dt, List<AnimationEvent> passed)
		{
			float len = length, to = t + dt * speed;
			WrapMode mode = wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;
			if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f)
				while (to > len)
				{
					Collect(len, passed);
					fired = -1f;
					to -= len;
				}
			else
				to = Math.Min(to, len);
			Collect(to, passed);
			fired = t = to;
			if (mode == WrapMode.Once && to >= len)
			{
				enabled = false;
				time = 0f;
			}
		}

		void Collect(float to, List<AnimationEvent> passed)
		{
			foreach (AnimationEvent e in clip.events)
				if (e.time > fired && e.time <= to) passed.Add(e);
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		static HashSet<Animation> running = new HashSet<Animation>(ReferenceEqualityComparer.Instance);
		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode mode;
		List<AnimationState> list;
		Animation listOwner;

		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in States) s.wrapMode = value;
			}
		}

		// States are made per instance (a copied object gets fresh ones); the default clip always
		// has one.
		List<AnimationState> States
		{
			get
			{
				if (!ReferenceEquals(listOwner, this))
				{
					var fresh = new List<AnimationState>();
					if (list != null)
						foreach (AnimationState s in list) fresh.Add(new AnimationState(s.clip, s.name, mode) { wrapMode = s.wrapMode });
					list = fresh;
					listOwner = this;
				}
				if (clip != null && !list.Exists(s => s.name == clip.name)) list.Add(new AnimationState(clip, clip.name, mode));
				return list;
			}
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
		public bool isPlaying { get { return States.Exists(s => s.enabled); } }
		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			States.RemoveAll(s => s.name == newName);
			list.Add(new AnimationState(clip, newName, mode));
		}

		public bool Play() { return clip != null && Play(clip.name); }

		// Stops the other states; a state already playing goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0f; }
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			foreach (AnimationState s in States) s.time = 0f;
		}

		// Once per frame: an enabled Animation on an active object that was not running last frame
		// starts its default clip if playAutomatically; playing states move on by dt * speed and
		// the events passed are sent.
		internal static void AdvanceAll(float dt)
		{
			var now = new HashSet<Animation>(ReferenceEqualityComparer.Instance);
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)))
			{
				if (!a.enabled) continue;
				now.Add(a);
				if (!running.Contains(a) && a.playAutomatically) a.Play();
				var passed = new List<AnimationEvent>();
				foreach (AnimationState s in a.States.ToArray())
					if (s.enabled) s.Advance(dt, passed);
				foreach (AnimationEvent e in passed) a.Fire(e);
			}
			running = now;
		}

		// The receiver's parameter decides the argument: the event itself, its string, or none.
		void Fire(AnimationEvent e)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Messages.Find(b.GetType(), e.functionName, true);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				Type p = ps.Length == 1 ? ps[0].ParameterType : null;
				gameObject.SendMessage(e.functionName, p == typeof(AnimationEvent) ? e : p == typeof(string) ? (object)(e.stringParameter ?? "") : null, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
