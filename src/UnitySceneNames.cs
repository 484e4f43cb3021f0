/// <summary>
/// Holds the Unity scene names for the loading screen and main menu.
/// </summary>
public sealed class UnitySceneNames
{
    public static readonly string AppStartLoading           = "catapult_loading_screen";
    public static readonly string MainMenu                  = "catapult_menu";
}
