using UnityEngine;

// Switches the game between its Unity scenes.
public static class SceneFSM
{
    private static readonly Logger log = new Logger(typeof(SceneFSM));

    public static void SwitchState(string sceneName)
    {
        log.Info(Logger.User.Fendario, "Loading scene '" + sceneName + "'");
        Application.LoadLevel(sceneName);
    }
}
