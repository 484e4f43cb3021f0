// Stand-in for the Unity player loop (not a Unity API): scene builders, frame stepping, activation
// and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static int building;
		static float fixedAccumulator;

		internal class Invocation { public MonoBehaviour owner; public string name; public float at; }

		// Exceptions thrown by game code inside messages and coroutines (logged like the player
		// does, and kept for tests).
		public static readonly List<Exception> Errors = new List<Exception>();
		internal static void Report(Exception e) { Errors.Add(e); Console.WriteLine("Exception: " + e); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Loads a scene now: destroys every root not kept by DontDestroyOnLoad, then runs the
		// builder. While a builder runs, Awake/OnEnable wait until it returns (as when Unity loads
		// a scene).
		public static void LoadScene(string name) { LoadScene(name, false); }
		internal static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no builder registered"); return; }
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && !g.isAsset && g.tr.par == null && !g.keep) DestroyNow(g);
				Application.loadedLevelNameF = name;
			}
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) foreach (GameObject g in objects.ToArray()) if (g.tr.par == null) Activate(g);
		}
		internal static void RequestLoad(string name, AsyncOperation op) { pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

		// Marks a built object (and its children) as a prefab asset: out of the scene, never
		// updated, kept across loads.
		public static GameObject Prefab(GameObject g) { Transform.MarkAsset(g.transform); return g; }

		public static void RunFrame()
		{
			// Every frame adds exactly 1/60 s before timeScale, whatever real time has passed;
			// Unity measures each frame's real duration.
			const float frame = 1f / 60f;
			Time.frameCount++;
			Time.AdvanceFrame(frame);
			Input.BeginFrame();
			float dt = frame * Time.timeScale;
			Time.smoothDeltaTime = Time.smoothDeltaTime * 0.8f + dt * 0.2f;
			Time.deltaTime = dt;
			StartPass();
			fixedAccumulator += dt;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			// Time.time moves on only after the fixed steps, so FixedUpdate sees the previous
			// frame's time, whereas Unity returns Time.fixedTime inside FixedUpdate.
			Time.time += dt;
			StartPass();
			Send("Update");
			RunInvokes();
			RunCoroutines();
			Animation.AdvanceAll(dt);
			Send("LateUpdate");
			Send("OnGUI");
			// Scene loads first, so that an object destroyed in its own Awake never gets an Update.
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> l = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadScene(l.Key, l.Value != null && l.Value.additive);
				if (l.Value != null) l.Value.done = true;
			}
			for (int i = 0; i < delayedDestroys.Count; i++)
				if (delayedDestroys[i].Value <= Time.time) { destroyQueue.Add(delayedDestroys[i].Key); delayedDestroys.RemoveAt(i--); }
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		public static void Quit() { foreach (MonoBehaviour mb in Behaviours(false)) Messages.Call(mb, "OnApplicationQuit"); }

		// Destroys everything (also DontDestroyOnLoad objects and prefabs), clears the clocks,
		// input and queued work. Registered scene builders are kept; PlayerPrefs are re-read from
		// the current GAME_DATA_DIR on next use.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.tr.par == null) DestroyNow(g);
			objects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); coroutines.Clear(); invokes.Clear(); pendingLoads.Clear(); Errors.Clear();
			fixedAccumulator = 0; building = 0;
			Time.ResetClock(); Input.Clear(); PlayerPrefs.Unload();
			Application.loadedLevelNameF = ""; TouchScreenKeyboard.Clear();
		}

		static List<MonoBehaviour> Behaviours(bool startedOnly)
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
				foreach (Component c in g.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabledF && mb.awoken && (mb.started || !startedOnly)) res.Add(mb);
				}
			}
			return res;
		}
		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Behaviours(true))
				if (!mb.destroyed && mb.enabledF && mb.go.activeInHierarchy && Messages.Has(mb, message)) Messages.Call(mb, message);
		}
		static void StartPass()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours(false))
					if (!mb.started && !mb.destroyed && mb.enabledF && mb.go.activeInHierarchy) { mb.started = any = true; Messages.Call(mb, "Start"); }
			}
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner.destroyed || !i.owner.go.activeInHierarchy) continue;
				if (Messages.Find(i.owner.GetType(), i.name, false) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Messages.Call(i.owner, i.name);
			}
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready()) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true; }

		// Runs a change to activeSelf or parent, then sends Awake/OnEnable/OnDisable where
		// activeInHierarchy changed.
		internal static void ChangeHierarchy(GameObject g, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(g, tree);
			bool[] was = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) was[i] = tree[i].activeInHierarchy;
			change();
			for (int i = 0; i < tree.Count; i++)
				if (was[i] && !tree[i].activeInHierarchy) Deactivated(tree[i]);
				else if (!was[i] && tree[i].activeInHierarchy) ActivateOne(tree[i], true);
		}
		static void Collect(GameObject g, List<GameObject> tree) { tree.Add(g); foreach (Transform t in g.tr.children) Collect(t.go, tree); }
		static void Deactivated(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.awoken) continue;
				if (mb.enabledF) Messages.Call(mb, "OnDisable");
				StopCoroutines(mb);
			}
		}
		// Awake (once) and OnEnable for behaviours of active objects in the tree that have not been
		// woken yet.
		internal static void Activate(GameObject g)
		{
			if (building > 0 || g.isAsset || g.destroyed || !g.activeInHierarchy) return;
			ActivateOne(g, false);
			foreach (Transform t in g.tr.children.ToArray()) Activate(t.go);
		}
		static void ActivateOne(GameObject g, bool reenable)
		{
			if (building > 0 || g.isAsset) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
				else if (!reenable) continue;
				if (mb.enabledF && !mb.destroyed && g.activeInHierarchy) Messages.Call(mb, "OnEnable");
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				bool active = g.activeInHierarchy;
				if (g.tr.par != null) { g.tr.par.children.Remove(g.tr); g.tr.par = null; }
				DestroyTree(g, active);
			}
			else if (comp != null)
			{
				// Destroying a Transform is silently ignored here; Unity refuses it with an error
				// saying to destroy the GameObject instead.
				if (comp is Transform) return;
				DestroyComponent(comp, comp.go.activeInHierarchy);
				comp.go.comps.Remove(comp);
			}
			else o.destroyed = true;
		}
		static void DestroyTree(GameObject g, bool active)
		{
			foreach (Transform t in g.tr.children.ToArray()) DestroyTree(t.go, active && t.go.activeSelfF);
			foreach (Component c in g.comps.ToArray()) DestroyComponent(c, active);
			g.destroyed = true;
			objects.Remove(g);
		}
		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (active && mb.enabledF) Messages.Call(mb, "OnDisable");
				Messages.Call(mb, "OnDestroy");
			}
			if (mb != null) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
			c.destroyed = true;
		}
	}
}
