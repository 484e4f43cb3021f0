// Stand-in for UnityEngine: GameObject, Component and Behaviour (activation, component lookup,
// Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeSelfF = true, keep, isAsset;
		string tagF = "Untagged";
		/// <summary>
		/// Any int is stored here; Unity takes only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer;

		internal GameObject(string name, bool withTransform)
		{
			objName = name;
			if (withTransform) { tr = new Transform(); tr.Init(this); comps.Add(tr); }
			EngineHost.objects.Add(this);
		}
		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public string tag { get { return tagF; } set { tagF = value; } }
		public bool activeSelf { get { return activeSelfF; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = tr; t != null; t = t.par) if (!t.go.activeSelfF) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (value == activeSelfF) return;
			EngineHost.ChangeHierarchy(this, () => activeSelfF = value);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) if (t.Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return Collect<T>(this, false, false).ToArray(); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect<Component>(this, true, false, type);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Collect<T>(this, true, includeInactive).ToArray(); }

		internal static List<T> Collect<T>(GameObject g, bool children, bool includeInactive, Type type = null) where T : Component
		{
			List<T> res = new List<T>();
			type = type ?? typeof(T);
			Walk(g, children, includeInactive, c => { if (type.IsInstanceOfType(c)) res.Add((T)c); });
			return res;
		}
		static void Walk(GameObject g, bool children, bool includeInactive, Action<Component> f)
		{
			if (!includeInactive && children && !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) if (!c.destroyed) f(c);
			if (children) foreach (Transform t in g.tr.children.ToArray()) Walk(t.go, true, includeInactive, f);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Init(this);
			comps.Add(c);
			if (c is Transform && tr == null) tr = (Transform)c;
			EngineHost.Activate(this);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Messages.Send((MonoBehaviour)c, methodName, value)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This stub does nothing; Unity poses the object's transforms as the clip has them at that
		/// time.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// Path lookup over active scene objects: "/a/b" anchored at a root, "a/b" starting
		// anywhere, "a" any object.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool anchored = name.StartsWith("/");
			string[] segs = name.Trim('/').Split('/');
			foreach (GameObject g in EngineHost.objects.ToArray())
			{
				if (g.destroyed || g.isAsset || g.objName != segs[0] || !g.activeInHierarchy) continue;
				if (anchored && g.tr.par != null) continue;
				Transform t = g.tr;
				for (int i = 1; i < segs.Length && t != null; i++) t = t.Child(segs[i], true);
				if (t != null) return t.go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal virtual void Init(GameObject g) { if (id == 0) NewId(); go = g; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public GUIText guiText { get { return go.guiText; } }
		public HingeJoint hingeJoint { get { return go.hingeJoint; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledF = true, awoken, started;
		internal override void Init(GameObject g) { base.Init(g); enabledF = true; awoken = started = false; }
		public bool enabled
		{
			get { return enabledF; }
			set
			{
				if (value == enabledF) return;
				enabledF = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && awoken && !destroyed && go.activeInHierarchy) Messages.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
