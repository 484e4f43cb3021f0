using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

// The player's input loop: one command per line; every command but wait is applied, then one frame
// runs.
public static class HostCommands
{
	public const string FirstScene = "catapult_loading_screen";

	public static void Register()
	{
		EngineHost.RegisterScene(FirstScene, MenuScenes.CatapultLoading);
		EngineHost.RegisterScene("catapult_menu", MenuScenes.Menu);
		EngineHost.RegisterScene("s1_lvl_megashapes", LevelScene.Create);
		EngineHost.RegisterScene("lemming_smash", SmashScene.Create);
	}

	// Registers the builders and loads the first scene.
	public static void Start()
	{
		Register();
		EngineHost.LoadScene(FirstScene);
	}

	// Runs every line of input (until quit), then sends OnApplicationQuit.
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while ((line = input.ReadLine()) != null && line.Trim() != "quit")
		{
			string result = Execute(line);
			if (result.Length > 0) output.Write(result);
			output.Flush();
		}
		EngineHost.Quit();
	}

	// Applies one command and returns what it prints (the screen dump, or an error line).
	public static string Execute(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return "";
		string arg = p.Length > 1 ? p[1].Trim() : "";
		GameObject go;
		switch (p[0])
		{
			case "wait":
				Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				return "";
			case "click":
				if ((go = GameObject.Find(arg)) == null) return "no active object " + arg + "\n";
				UICamera.Click(go);
				break;
			case "mouse":
				if ((go = GameObject.Find(arg)) == null) return "no active object " + arg + "\n";
				go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				break;
			case "pad":
				OuyaInputTools.SetButton(Key(arg), true);
				EngineHost.RunFrame();
				OuyaInputTools.SetButton(Key(arg), false);
				break;
			case "hold":
				OuyaInputTools.SetButton(Key(arg), true);
				break;
			case "release":
				OuyaInputTools.SetButton(Key(arg), false);
				break;
			case "axis":
				string[] a = arg.Split(' ');
				OuyaInputTools.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(code, true);
				EngineHost.RunFrame();
				Input.SetKey(code, false);
				break;
			case "type":
				TouchScreenKeyboard.SetText(arg);
				break;
			case "pause":
				OuyaSDK.FirePause();
				break;
			case "resume":
				OuyaSDK.FireResume();
				break;
			case "screen":
				string screen = Screen();
				EngineHost.RunFrame();
				return screen;
			default:
				return "unknown command: " + line + "\n";
		}
		EngineHost.RunFrame();
		return "";
	}

	// The player runs 60 frames a real second; tests (RealTime off) run them as fast as they can.
	public static bool RealTime;

	static void Wait(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= Mathf.RoundToInt(seconds * 60f); frame++)
		{
			EngineHost.RunFrame();
			int ahead = frame * 1000 / 60 - (int)clock.ElapsedMilliseconds;
			if (RealTime && ahead > 0) Thread.Sleep(ahead);
		}
	}

	static OuyaSDK.KeyEnum Key(string name)
	{
		return (OuyaSDK.KeyEnum)Enum.Parse(typeof(OuyaSDK.KeyEnum), name, true);
	}

	// The current state of every state machine and the text of every active label.
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		foreach (FSMSystem fsm in UnityEngine.Object.FindObjectsOfType<FSMSystem>())
			s.Append("state ").Append(fsm.name).Append(": ").Append(fsm.CurrentStateName).Append('\n');
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.enabled) s.Append("label ").Append(Path(label.transform)).Append(": ").Append(label.text).Append('\n');
		return s.ToString();
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
