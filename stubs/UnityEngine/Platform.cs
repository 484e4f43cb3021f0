// Stand-in for UnityEngine: Time, Input, TouchScreenKeyboard, PlayerPrefs, Application, Screen,
// SystemInfo, QualitySettings, Debug, attributes, Social.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double realOffset;
		internal static float realtime;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		// Real time, but never less than the frames run so far (frames may run faster than real
		// time in tests).
		public static float realtimeSinceStartup { get { return (float)(clock.Elapsed.TotalSeconds + realOffset); } }
		internal static void AdvanceFrame(float frame)
		{
			double now = clock.Elapsed.TotalSeconds + realOffset;
			if (now < realtime + frame) realOffset += realtime + frame - now;
			realtime = realtimeSinceStartup;
		}
		internal static void ResetClock()
		{
			deltaTime = time = smoothDeltaTime = 0; frameCount = 0; fixedDeltaTime = 0.02f; timeScale = 1f;
			clock.Restart(); realOffset = 0; realtime = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
	public struct Touch
	{
		public Vector2 position;
	}

	// Input values are set by the host (Set* methods); a press shows in
	// GetKeyDown/GetMouseButtonDown for the next frame.
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), downNext = new HashSet<string>(), upNext = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; private set; }

		static void Set(string k, bool pressed)
		{
			if (pressed && held.Add(k)) downNext.Add(k);
			if (!pressed && held.Remove(k)) upNext.Add(k);
		}
		public static void SetKey(KeyCode key, bool pressed) { Set("k" + key, pressed); }
		internal static void BeginFrame()
		{
			down = new HashSet<string>(downNext); downNext.Clear();
			up = new HashSet<string>(upNext); upNext.Clear();
		}
		internal static void Clear()
		{
			held.Clear(); downNext.Clear(); upNext.Clear(); down.Clear(); up.Clear(); axes.Clear();
			touchList = new Touch[0]; mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains("k" + key); }
		public static bool GetMouseButton(int button) { return held.Contains("m" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("m" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("m" + button); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis here. In Unity, GetAxis is smoothed and GetAxisRaw gives
		/// the unsmoothed input.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	}

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard current;
		public string text { get; set; }
		public static TouchScreenKeyboard Open(string text) { current = new TouchScreenKeyboard { text = text ?? "" }; return current; }
		/// <summary>
		/// The keyboard type and the three flags are ignored here. In Unity they choose the
		/// on-screen layout and behaviour.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection = true, bool multiline = false, bool secure = false) { return Open(text); }
		// Host: what the player typed on the open keyboard.
		public static void SetText(string text) { if (current == null) Open(""); current.text = text; }
		internal static void Clear() { current = null; }
	}
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	// Kept in prefs.json under Application.persistentDataPath: loaded on first use, written on
	// every Set/Delete/Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> prefs;
		static string file;

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				file = Path.Combine(Application.persistentDataPath, "prefs.json");
				prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
				return prefs;
			}
		}
		internal static void Unload() { prefs = null; }
		static string Get(string key, string type) { string[] v; return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null; }
		/// <summary>
		/// The whole file is rewritten on each change, whereas Unity holds changes in memory until
		/// Save or application quit.
		/// </summary>
		static void Set(string key, string type, string value) { Prefs[key] = new[] { type, value }; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, "i", value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save() { string json = JsonSerializer.Serialize(Prefs); File.WriteAllText(file, json); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class Application
	{
		internal static string loadedLevelNameF = "";
		public static string loadedLevelName { get { return loadedLevelNameF; } }
		// The host sets these if the game should see another platform or no network.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// A fixed string here, whereas Unity reports the engine version actually running.
		/// </summary>
		public static string unityVersion { get { return "4.3.4f1"; } }
		/// <summary>
		/// Comes from the GAME_DATA_DIR environment variable, or else a userdata folder under the
		/// working directory, created if missing. Unity instead gives a fixed per-platform
		/// location.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }
		public static AsyncOperation LoadLevelAsync(string levelName) { AsyncOperation op = new AsyncOperation(); EngineHost.RequestLoad(levelName, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { AsyncOperation op = new AsyncOperation { additive = true }; EngineHost.RequestLoad(levelName, op); return op; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get; set; } = 96f;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed values here, whereas Unity reports the real device, GPU, operating
		/// system and processor.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Console"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static DeviceType deviceType { get { return DeviceType.Console; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
		public static string operatingSystem { get { return "Android OS 4.1.2"; } }
		public static string processorType { get { return "ARMv7"; } }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// A fixed list here, whereas Unity returns the quality levels set up in the project.
		/// </summary>
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		/// <summary>
		/// Does nothing here. In Unity it switches the active quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public static class Social
	{
		static readonly LocalUser user = new LocalUser();
		/// <summary>
		/// A user with a fixed id and no friends, never authenticated. In Unity this user comes
		/// from the active social platform.
		/// </summary>
		public static ILocalUser localUser { get { return user; } }
		class LocalUser : ILocalUser
		{
			public string id { get { return "0"; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		IUserProfile[] friends { get; }
	}
}
