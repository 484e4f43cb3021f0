// Stand-in for UnityEngine: plain physics (Rigidbody, colliders as boxes and spheres, joints,
// raycasts, contact messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Stored only: Simulate never reads it and always snaps positions, whereas Unity smooths a
		/// rigidbody's rendered pose between physics steps when interpolation is set.
		/// </summary>
		public RigidbodyInterpolation interpolation;
		internal Vector3 accel, dv;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) accel = accel + force * (1f / mass);
			else if (mode == ForceMode.Acceleration) accel = accel + force;
			else if (mode == ForceMode.Impulse) dv = dv + force * (1f / mass);
			else dv = dv + force;
		}
		public void MovePosition(Vector3 position) { this.position = position; }
		public void MoveRotation(Quaternion rot) { rotation = rot; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public GameObject gameObject { get { return collider.gameObject; } }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
	}

	// Every collider is an oriented box or a sphere in the space of its transform (position,
	// rotation, scale).
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		/// <summary>
		/// A collider type without its own override counts as a unit cube around its transform
		/// here, whereas Unity uses that collider's real shape.
		/// </summary>
		internal virtual Vector3 LocalHalf { get { return Vector3.one * 0.5f; } }
		internal virtual float LocalRadius { get { return -1f; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Physics.Shape s = Physics.ShapeOf(this);
			Vector3 d = ray.direction.normalized, o = ray.origin;
			float t;
			Vector3 n;
			if (s.r >= 0f)
			{
				Vector3 m = o - s.c;
				float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - s.r * s.r, disc = b * b - c;
				if (c <= 0f || b > 0f || disc < 0f) return false;
				t = -b - (float)Math.Sqrt(disc);
				n = (o + d * t - s.c).normalized;
			}
			else
			{
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				n = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					float lo = Vector3.Dot(o - s.c, s.ax[i]), ld = Vector3.Dot(d, s.ax[i]), h = s.h[i];
					if (Math.Abs(ld) < 1e-8f)
					{
						if (Math.Abs(lo) > h) return false;
						continue;
					}
					float t1 = (-h - lo) / ld, t2 = (h - lo) / ld;
					if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); n = s.ax[i] * (ld > 0f ? -1f : 1f); }
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin > tmax || tmin < 0f) return false;
				t = tmin;
			}
			if (t > maxDistance) return false;
			hitInfo = new RaycastHit { point = o + d * t, normal = n, distance = t, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalf { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return radius; } }
	}

	// A joined body keeps the offset to its connected body (or its place, when none) it had when
	// connected.
	public class Joint : Component
	{
		Rigidbody body, capturedFor;
		Vector3 offset;
		public Rigidbody connectedBody { get { return body; } set { body = value; Capture(); } }

		void Capture()
		{
			capturedFor = body;
			if (body != null) offset = transform.position - body.position;
		}

		internal void Follow(Rigidbody me)
		{
			if (body == null)
			{
				me.velocity = Vector3.zero;
				return;
			}
			if (!ReferenceEquals(capturedFor, body)) Capture();
			me.position = Physics.Mask(me, body.position + offset, me.position);
			me.velocity = Physics.Mask(me, body.velocity, Vector3.zero);
		}
	}

	public class FixedJoint : Joint
	{
	}

	/// <summary>
	/// Behaves exactly like FixedJoint here: the body keeps its captured offset and its rotation is
	/// left alone. In Unity, a hinge lets the connected body swing about an axis.
	/// </summary>
	public class HingeJoint : Joint
	{
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float Skin = 0.001f;
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

		internal struct Shape
		{
			public Vector3 c, h, e;
			public Vector3[] ax;
			public float r;
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		// Frozen position axes keep their old value.
		internal static Vector3 Mask(Rigidbody b, Vector3 v, Vector3 old)
		{
			RigidbodyConstraints c = b.constraints;
			return new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? old.x : v.x,
				(c & RigidbodyConstraints.FreezePositionY) != 0 ? old.y : v.y, (c & RigidbodyConstraints.FreezePositionZ) != 0 ? old.z : v.z);
		}

		internal static Shape ShapeOf(Collider col)
		{
			Transform tr = col.transform;
			Vector3 scale = Abs(tr.lossyScale);
			Quaternion q = tr.rotation;
			Shape s = new Shape { c = tr.position + q * Vector3.Scale(scale, col.LocalCenter), r = col.LocalRadius };
			s.ax = new Vector3[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
			if (s.r >= 0f)
			{
				s.r *= Math.Max(scale.x, Math.Max(scale.y, scale.z));
				s.e = new Vector3(s.r, s.r, s.r);
			}
			else
			{
				s.h = Abs(Vector3.Scale(scale, col.LocalHalf));
				s.e = Abs(s.ax[0]) * s.h.x + Abs(s.ax[1]) * s.h.y + Abs(s.ax[2]) * s.h.z;
			}
			return s;
		}

		static Vector3 ClosestOnBox(Shape b, Vector3 p)
		{
			Vector3 q = b.c;
			for (int i = 0; i < 3; i++)
			{
				float h = b.h[i];
				q = q + b.ax[i] * Math.Max(-h, Math.Min(h, Vector3.Dot(p - b.c, b.ax[i])));
			}
			return q;
		}

		// Overlap of a and b: n points from b to a, depth > 0 when they interpenetrate.
		static bool Overlap(Shape a, Shape b, out Vector3 n, out float depth)
		{
			n = Vector3.up;
			depth = float.MaxValue;
			if (a.r >= 0f && b.r >= 0f)
			{
				Vector3 d = a.c - b.c;
				float m = d.magnitude;
				if (m > 1e-6f) n = d * (1f / m);
				depth = a.r + b.r - m;
			}
			else if (a.r >= 0f || b.r >= 0f)
			{
				bool flip = b.r >= 0f;
				Shape sp = flip ? b : a, bx = flip ? a : b;
				Vector3 d = sp.c - ClosestOnBox(bx, sp.c);
				float m = d.magnitude;
				if (m > 1e-6f)
				{
					n = d * (1f / m);
					depth = sp.r - m;
				}
				else
					for (int i = 0; i < 3; i++)
					{
						float l = Vector3.Dot(sp.c - bx.c, bx.ax[i]), pen = bx.h[i] - Math.Abs(l) + sp.r;
						if (pen < depth) { depth = pen; n = bx.ax[i] * (l < 0f ? -1f : 1f); }
					}
				if (flip) n = -n;
			}
			else
			{
				for (int k = 0; k < 6; k++)
				{
					Vector3 l = k < 3 ? a.ax[k] : b.ax[k - 3];
					float dist = Vector3.Dot(a.c - b.c, l), pen = -Math.Abs(dist);
					for (int i = 0; i < 3; i++) pen += Math.Abs(Vector3.Dot(l, a.ax[i])) * a.h[i] + Math.Abs(Vector3.Dot(l, b.ax[i])) * b.h[i];
					if (pen < depth) { depth = pen; n = l * (dist < 0f ? -1f : 1f); }
				}
			}
			return depth > -Skin;
		}

		static void Send(Collider c, Rigidbody b, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (b != null && b.gameObject != c.gameObject) b.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static Collision Hit(Collider other, Rigidbody body)
		{
			return new Collision { collider = other, rigidbody = body };
		}

		// One fixed step: integrate free bodies, move joined ones, then resolve contacts and send
		// the messages.
		internal static void Simulate(float dt)
		{
			var joined = new List<KeyValuePair<Rigidbody, Joint>>();
			foreach (Rigidbody b in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Vector3 accel = b.accel, dv = b.dv;
				b.accel = b.dv = Vector3.zero;
				if (b.isKinematic) continue;
				Joint j = b.GetComponent<Joint>();
				if (j != null) { joined.Add(new KeyValuePair<Rigidbody, Joint>(b, j)); continue; }
				Vector3 v = b.velocity + accel * dt + dv;
				if (b.useGravity) v = v + gravity * dt;
				v = Mask(b, v * Math.Max(0f, 1f - b.drag * dt), Vector3.zero);
				b.velocity = v;
				b.position = b.position + v * dt;
				if ((b.constraints & RigidbodyConstraints.FreezeRotation) != 0) { b.angularVelocity = Vector3.zero; continue; }
				Vector3 w = b.angularVelocity * Math.Max(0f, 1f - b.angularDrag * dt);
				b.angularVelocity = w;
				float angle = w.magnitude * dt;
				if (angle <= 0f) continue;
				Vector3 axis = w.normalized * (float)Math.Sin(angle * 0.5f);
				b.rotation = new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(angle * 0.5f)) * b.rotation;
			}
			foreach (var p in joined) p.Value.Follow(p.Key);

			var cols = new List<Collider>();
			foreach (Collider col in Object.FindObjectsOfType(typeof(Collider)))
				if (col.enabled) cols.Add(col);
			int count = cols.Count;
			var bodies = new Rigidbody[count];
			var shapes = new Shape[count];
			for (int i = 0; i < count; i++) { bodies[i] = cols[i].attachedRigidbody; shapes[i] = ShapeOf(cols[i]); }
			var nowTriggers = new HashSet<(Collider, Collider)>();
			var nowContacts = new HashSet<(Collider, Collider)>();
			var messages = new List<Action>();
			for (int i = 0; i < count; i++)
			{
				Rigidbody bi = bodies[i];
				if (bi == null) continue;
				for (int j = 0; j < count; j++)
				{
					Rigidbody bj = bodies[j];
					if (j == i || (bj != null && j < i) || ReferenceEquals(bi, bj)) continue;
					Shape si = shapes[i], sj = shapes[j];
					Vector3 gap = Abs(si.c - sj.c);
					if (gap.x > si.e.x + sj.e.x + Skin || gap.y > si.e.y + sj.e.y + Skin || gap.z > si.e.z + sj.e.z + Skin) continue;
					Vector3 n;
					float depth;
					if (!Overlap(si, sj, out n, out depth)) continue;
					Collider ci = cols[i], cj = cols[j];
					var key = ci.GetInstanceID() < cj.GetInstanceID() ? (ci, cj) : (cj, ci);
					// Only OnTriggerEnter is sent here, on the first step of an overlap. Unity
					// also sends OnTriggerStay on each step and OnTriggerExit when the overlap
					// ends.
					if (ci.isTrigger || cj.isTrigger)
					{
						if (nowTriggers.Add(key) && !triggers.Contains(key))
							messages.Add(() => { Send(ci, bi, "OnTriggerEnter", cj); Send(cj, bj, "OnTriggerEnter", ci); });
						continue;
					}
					bool di = !bi.isKinematic, dj = bj != null && !bj.isKinematic;
					if (!di && !dj) continue;
					Vector3 vi = bi.velocity, vj = bj != null ? bj.velocity : Vector3.zero;
					if (depth > 0f)
					{
						float share = di && dj ? 0.5f : 1f;
						if (di) bi.position = Mask(bi, bi.position + n * (depth * share), bi.position);
						if (dj) bj.position = Mask(bj, bj.position - n * (depth * share), bj.position);
					}
					// Contacts only cancel the approaching part of the velocity, so no friction,
					// bounce or spin results. In Unity, the colliders' physic materials add
					// friction, and contacts can set a body rotating.
					if (di && Vector3.Dot(vi, n) < 0f) bi.velocity = vi - n * Vector3.Dot(vi, n);
					if (dj && Vector3.Dot(vj, n) > 0f) bj.velocity = vj - n * Vector3.Dot(vj, n);
					// Enter is sent on the first step of a contact and Stay on later steps.
					// OnCollisionExit is never sent here, unlike Unity, which sends it when the
					// bodies part.
					string message = nowContacts.Add(key) && !contacts.Contains(key) ? "OnCollisionEnter" : "OnCollisionStay";
					// This Collision carries only the other collider and body, whereas Unity's
					// also gives the contact points and relative velocity.
					Collision toI = Hit(cj, bj), toJ = Hit(ci, bi);
					messages.Add(() => { Send(ci, bi, message, toI); Send(cj, bj, message, toJ); });
				}
			}
			triggers = nowTriggers;
			contacts = nowContacts;
			foreach (Action m in messages) m();
		}
	}
}
