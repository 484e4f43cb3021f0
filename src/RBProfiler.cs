/*
 * One static stopwatch serves all callers, so a StoreTime restarts any measurement already
 * running.
 */
using System.Diagnostics;

// Measures the real time between StoreTime and LogTimeSinceStore.
public static class RBProfiler
{
    private static readonly Logger log = new Logger(typeof(RBProfiler));
    private static readonly Stopwatch stopwatch = new Stopwatch();

    public static void StoreTime()
    {
        stopwatch.Reset();
        stopwatch.Start();
    }

    public static void LogTimeSinceStore(Logger.User user, string message)
    {
        // The stopwatch keeps running, so repeated logs give growing totals.
        log.Debug(user, message + " (" + stopwatch.Elapsed.TotalMilliseconds.ToString("0.0") + " ms)");
    }
}
