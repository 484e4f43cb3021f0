// Stand-in for UnityEngine: Object (fake null, names, Destroy, DontDestroyOnLoad, deep-copying
// Instantiate, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		internal string objName = "";
		internal void NewId() { id = ++nextId; destroyed = false; }

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.objName : objName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
		}
		public int GetInstanceID() { return id; }
		/// <summary>
		/// Uses the short type name, unlike Unity, which prints the full name such as
		/// UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.destroyQueue.Add(obj); }
		public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else EngineHost.delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			// Marks the root of the hierarchy even when a child is passed, unlike Unity, which
			// only honours root objects and warns otherwise.
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return Find(type).ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Find(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
		static List<Object> Find(Type type)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject g in EngineHost.objects.ToArray())
			{
				if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) res.Add(g);
				foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) res.Add(c);
			}
			return res;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
	}

	// Deep copy of a hierarchy: every field of every component; references into the original are
	// re-pointed at the copy.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null)
			{
				// An object that is neither a GameObject nor a Component is copied shallowly here,
				// so its reference fields stay shared, unlike Unity, which copies its serialized
				// data.
				Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				o.NewId(); o.objName = original.objName + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> srcComps = new List<Component>();
			GameObject copy = CopyTree(src, map, srcComps);
			foreach (Component c in srcComps) CopyFields(c, map[c], map, true);
			Vector3 wp = src.transform.position; Quaternion wr = src.transform.rotation;
			copy.transform.par = null;
			copy.transform.lp = place ? pos : wp;
			copy.transform.lr = place ? rot : wr;
			copy.objName = src.objName + "(Clone)";
			EngineHost.Activate(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> srcComps)
		{
			GameObject d = new GameObject(s.objName, false);
			d.tag = s.tag; d.layer = s.layer; d.activeSelfF = s.activeSelfF;
			map[s] = d;
			foreach (Component c in s.comps)
			{
				if (c.destroyed) continue;
				// No constructor or field initializer runs for the copy, and CopyFields then
				// copies every field, private and non-serialized ones included, whereas Unity
				// constructs the clone and copies only serialized fields.
				Component n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.Init(d);
				if (n is Behaviour) ((Behaviour)n).enabledF = ((Behaviour)c).enabledF;
				d.comps.Add(n);
				if (n is Transform) d.tr = (Transform)n;
				map[c] = n; srcComps.Add(c);
			}
			foreach (Transform child in s.transform.children) CopyTree(child.go, map, srcComps);
			return d;
		}

		static FieldInfo[] Fields(Type type, bool engineObject)
		{
			FieldInfo[] res;
			if (fieldCache.TryGetValue(type, out res)) return res;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (engineObject && (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))) break;
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool engineObject)
		{
			foreach (FieldInfo f in Fields(src.GetType(), engineObject)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object || v is string || v is Type) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Delegate) return null;
			if (t.IsArray)
			{
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			bool own = t.Namespace == null || !t.Namespace.StartsWith("System");
			// [Serializable] classes (TypeAttributes.Serializable) are copied by value, as Unity
			// serializes them
			if (own && (((int)t.Attributes & 0x2000) != 0 || t.Namespace == "UnityEngine"))
			{
				object c = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				CopyFields(v, c, map, false);
				return c;
			}
			return v;
		}
	}
}
