// Stand-in for UnityEngine immediate-mode GUI and text: GUI, GUILayout, GUIStyle, GUISkin,
// GUIText, TextMesh (value holders; nothing is drawn, buttons are never pressed).
using System;

namespace UnityEngine
{
	public class GUIStyleState { public Color textColor { get; set; } }
	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void Box(Rect position, string text) { }
		/// <summary>
		/// Always false here, unlike Unity, which returns true when the button is clicked;
		/// GUILayout.Button does likewise.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		/// <summary>
		/// Returns the text unchanged, unlike Unity, which returns the text as the user has edited
		/// it.
		/// </summary>
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Material material { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
