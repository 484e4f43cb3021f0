// Stand-in for UnityEngine: Transform (hierarchy, local/world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform par;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			EngineHost.ChangeHierarchy(go, () =>
			{
				if (par != null) par.children.Remove(this);
				par = p;
				if (p != null) { p.children.Add(this); if (p.go.isAsset) MarkAsset(this); }
			});
			if (!worldPositionStays) return;
			position = wp; rotation = wr;
			Vector3 ps = par == null ? Vector3.one : par.lossyScale;
			ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		internal static void MarkAsset(Transform t) { t.go.isAsset = true; foreach (Transform c in t.children) MarkAsset(c); }

		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Enumerates a copy of the child list, so reparenting children inside a foreach skips
		/// none. Unity's enumerator reads the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string s in name.Split('/')) { t = t.Child(s, false); if (t == null) return null; }
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		internal Transform Child(string name, bool activeOnly)
		{
			foreach (Transform c in children) if (!c.destroyed && c.go.objName == name && (!activeOnly || c.go.activeSelfF)) return c;
			return null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = lr * Vector3.Scale(ls, p) + lp;
			return par == null ? w : par.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(l.x, ls.x), Div(l.y, ls.y), Div(l.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
