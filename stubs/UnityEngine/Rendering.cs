// Stand-in for UnityEngine rendering: Camera (simple perspective model), Renderer family, Material,
// Shader, Textures, RenderSettings, Gizmos (holders, no drawing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth, orthographicSize = 5f;
		public bool orthographic;
		float aspectF = -1;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { return aspectF > 0 ? aspectF : (float)Screen.width / Screen.height; } set { aspectF = value; } }

		// The camera tagged MainCamera (first enabled one on an active object).
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		/// <summary>
		/// Same as main here. In Unity, current is the camera that is rendering right now, and it
		/// is null outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		// Camera space: x right, y up, z forward (distance in front of the camera).
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic) return new Vector3(0.5f + d.x / (2f * orthographicSize * aspect), 0.5f + d.y / (2f * orthographicSize), d.z);
			float z = Math.Abs(d.z) < 1e-6f ? 1e-6f : d.z;
			return new Vector3(0.5f + d.x / (2f * z * TanHalf * aspect), 0.5f + d.y / (2f * z * TanHalf), d.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 d = orthographic
				? new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z)
				: new Vector3((v.x - 0.5f) * 2f * v.z * TanHalf * aspect, (v.y - 0.5f) * 2f * v.z * TanHalf, v.z);
			return transform.position + transform.rotation * d;
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, 0)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material((Shader)null) };
		public bool enabled = true;
		public bool castShadows = true;
		public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		/// <summary>
		/// The same object that material returns. In Unity, reading material instead makes a
		/// per-renderer copy of the shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f; }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader, even for unknown names, whereas Unity returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { objName = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); objName = source.objName; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		T Get<T>(string n, T d) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : d; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
	}
	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}


	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Draws nothing here, whereas Unity draws the box outline in the Scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
