/// <summary>
/// This class contains all the paths to all gameobjects in the game hierarchy that need to be addressed.
/// </summary>
public sealed class SceneHierarchy
{
    // level node
    public static readonly string pathLevelSelectGameObject     = "/levelselect";
    /// <summary>
    /// These sit under the same /level_logic root that pathLevelLogic names, so renaming that scene
    /// object means updating all of these strings together.
    /// </summary>
    public static readonly string pathLevelCameraController     = "/level_logic/level_cameras";
    public static readonly string pathLevelGhostPlayer          = "/level_logic/ghost_player";
    public static readonly string pathMenuCameraController      = "/menu_cameras";
    public static readonly string pathMenuStateMainObjects      = "/menu_state_main";
    /// <summary>
    /// These entries share the /game_logic root with pathFadeInOut further down, so renaming that
    /// root affects all five.
    /// </summary>
    public static readonly string pathPopupHelper               = "/game_logic/popup_helper";
    public static readonly string pathFadingInfoTextHelper      = "/game_logic/fading_info_text_helper";
    public static readonly string pathOuyaController            = "/game_logic/ouya_controller";
    public static readonly string pathCachedTextureLoader       = "/game_logic/cached_texture_loader";
    public static readonly string pathUiCameraLevel             = "/level_ui_root/Camera";
    /// <summary>
    /// Unlike most entries, this path has no leading slash; if it is resolved with GameObject.Find,
    /// it can match the object under any parent.
    /// </summary>
    public static readonly string pathUiCameraMenu              = "UI Root (2D)/Camera";
    public static readonly string pathLevelLogic                = "/level_logic";
    public static readonly string pathLevelAssets               = "/level";
    /// <summary>
    /// This also lacks a leading slash and names a single object, so it is a relative name rather
    /// than a path from the scene root.
    /// </summary>
    public static readonly string pathLoadingScreenPanel        = "panel_loading_screen";
    public static readonly string pathItemGenerator             = "/level_design/item_generator";
    public static readonly string pathItemPoolManager           = "/level_logic/item_pool_manager";
    /// <summary>
    /// Terrain sits beneath the /level root that pathLevelAssets names.
    /// </summary>
    public static readonly string pathLevelTerrain              = "/level/terrain";
    public static readonly string pathMainMenu                  = "/main_menu_scene";
	public static readonly string pathFadeInOut					= "/game_logic/camera_fade_in_out";
    public static readonly string pathEddingtonSceneEntities    = "/entities";
}
