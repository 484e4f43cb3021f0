/*
 * Switches scenes behind a loading panel. LoadNextLevel stores the target scene in static state,
 * shows the panel and sets the static loading flag. The Update of an active instance then counts
 * down five frames before loading the scene. Start clears the flag and hides the panel.
 */
using UnityEngine;

public class LoadingScreen: MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(LoadingScreen));
	
	static string nextLevelName = string.Empty;
	
	int framesToLoad;
	static int WAIT_FRAMES = 5;
	
	public static bool loading;
	
	public void Start()
	{
		loading = false;
		framesToLoad = WAIT_FRAMES;
		LoadingScreen.EnableNGUIPanel(false);
	}
	
	public void Update()
	{
		if (!loading) {
			return;
		}
		framesToLoad--;
		// The check is an exact match on zero, so the load fires once; afterwards the counter goes
		// negative and never reaches zero again.
		if (framesToLoad == 0) {
			Application.LoadLevel(nextLevelName); 
		}
	}
	
	public static void LoadNextLevel(string levelName, bool isMiniGame)
	{
		nextLevelName = levelName;
		LoadingScreen.loading = true;
		LoadingScreen.EnableNGUIPanel(true);
	}
	
	private static void EnableNGUIPanel(bool flag)
	{
		// The level UI camera is tried first, then the menu one, so the same call works in both
		// kinds of scene.
		GameObject uiCameraObject = GameObject.Find(SceneHierarchy.pathUiCameraLevel);
		if (uiCameraObject == null) {
			uiCameraObject = GameObject.Find(SceneHierarchy.pathUiCameraMenu);
		}
		if (uiCameraObject != null) {
			GameObject loadingScreenPanel = SceneHierarchyTools.FindChild(uiCameraObject, SceneHierarchy.pathLoadingScreenPanel);
			if (loadingScreenPanel != null) {
				loadingScreenPanel.SetActive(flag);
			}
			else {
				log.Warn(Logger.User.Fendario, "loadingScreenPanel == null");
			}
		}
		else {
			log.Warn(Logger.User.Fendario, "uiCameraObject == null");
		}
	}
}
