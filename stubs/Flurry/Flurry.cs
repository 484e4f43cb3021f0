// Stand-in for the Flurry analytics plugin: logging events does nothing.
public static class Flurry
{
	public static void LogEvent(string eventName) { }
}
