using System;

// Writes one line per message to standard output, e.g. "[WARN] LevelController (Fendario): text",
// and copies it to the on-screen console.
public class Logger
{
	[Flags]
	public enum User
	{
		Fendario = 1,
		Juergen = 2,
		Rainer = 4,
		Webservice = 8,
		Welvetro = 16,
		All = Fendario | Juergen | Rainer | Webservice | Welvetro
	}

	public enum MessageType
	{
		Info,
		Warning,
		Error,
		Fatal
	}

	private static bool debugOutputEnabled = true;

	private readonly string typeName;

	public Logger(Type type)
	{
		typeName = type.Name;
	}

	// Turns off the Debug level only; Info and above are still written.
	public static void DisableDebugOutput()
	{
		debugOutputEnabled = false;
	}

	public void Debug(User user, string message)
	{
		if (debugOutputEnabled)
		{
			Write("DEBUG", MessageType.Info, user, message);
		}
	}

	public void Info(User user, string message)
	{
		Write("INFO", MessageType.Info, user, message);
	}

	public void InfoJG(string message)
	{
		Info(User.Juergen, message);
	}

	public void InfoRA(string message)
	{
		Info(User.Rainer, message);
	}

	public void Warn(User user, string message)
	{
		Write("WARN", MessageType.Warning, user, message);
	}

	public void Error(User user, string message)
	{
		Write("ERROR", MessageType.Error, user, message);
	}

	// Only reports; the caller decides whether to go on.
	public void Fatal(User user, string message)
	{
		Write("FATAL", MessageType.Fatal, user, message);
	}

	private void Write(string level, MessageType type, User user, string message)
	{
		string line = "[" + level + "] " + typeName + " (" + user + "): " + message;
		Console.Out.WriteLine(line);
		OnScreenConsole.Instance.AddLine(line, type);
	}
}
