// Stand-in for the OUYA SDK: controller buttons and axes the host sets, pause/resume listeners the
// host fires, the gamer id.
using System.Collections.Generic;
using UnityEngine;

public class OuyaSDK
{
	public enum KeyEnum { BUTTON_O, BUTTON_U, BUTTON_Y, BUTTON_A, BUTTON_LB, BUTTON_RB, BUTTON_L3, BUTTON_R3, BUTTON_DPAD_UP, BUTTON_DPAD_DOWN, BUTTON_DPAD_LEFT, BUTTON_DPAD_RIGHT, BUTTON_SYSTEM }
	public enum OuyaPlayer { player1, player2, player3, player4 }
	public enum InputAction { KeyDown, KeyUp }

	public interface IPauseListener { void OuyaOnPause(); }
	public interface IResumeListener { void OuyaOnResume(); }

	static readonly List<IPauseListener> pauseListeners = new List<IPauseListener>();
	static readonly List<IResumeListener> resumeListeners = new List<IResumeListener>();

	public static void registerPauseListener(IPauseListener l) { if (!pauseListeners.Contains(l)) pauseListeners.Add(l); }
	public static void unregisterPauseListener(IPauseListener l) { pauseListeners.Remove(l); }
	public static void registerResumeListener(IResumeListener l) { if (!resumeListeners.Contains(l)) resumeListeners.Add(l); }
	public static void unregisterResumeListener(IResumeListener l) { resumeListeners.Remove(l); }

	// Host: the system pause / resume (e.g. the console's home button).
	public static void FirePause() { foreach (IPauseListener l in pauseListeners.ToArray()) l.OuyaOnPause(); }
	public static void FireResume() { foreach (IResumeListener l in resumeListeners.ToArray()) l.OuyaOnResume(); }
}

public static class OuyaInputTools
{
	static readonly HashSet<OuyaSDK.KeyEnum> held = new HashSet<OuyaSDK.KeyEnum>();
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

	public static OuyaSDK.OuyaPlayer currentPlayerId { get { return OuyaSDK.OuyaPlayer.player1; } }

	/// <summary>
	/// The player argument is ignored, so every player reads the one shared set of held buttons,
	/// while the OUYA SDK keeps each controller's input apart.
	/// </summary>
	public static bool GetButton(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum key) { return held.Contains(key); }

	/// <summary>
	/// The player argument is ignored here as well, so every player reads the same axis values.
	/// </summary>
	public static float GetAxis(string axisName, OuyaSDK.OuyaPlayer player)
	{
		float v;
		return axes.TryGetValue(axisName, out v) ? v : 0f;
	}

	// Host: controller state of the one player (axes LX, LY, RX, RY).
	public static void SetButton(OuyaSDK.KeyEnum key, bool down) { if (down) held.Add(key); else held.Remove(key); }
	public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
}

public class OuyaGameObject : MonoBehaviour
{
	public static string GamerUUID = "00000000-0000-0000-0000-000000000001";
}
