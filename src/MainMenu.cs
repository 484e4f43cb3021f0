/*
 * Main menu start-up. It registers itself with GameController and caps the frame rate at 30. It
 * then loads the level scene additively while the loading bar animates from 0.75 to 1 over 1.5
 * seconds. When the load completes, the menu camera and the NGUI menu root are turned off.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	private readonly Logger log = new Logger(typeof(MainMenu));

	private const float loadingBarStartPoint = 0.75f;

	public UnityEngine.Camera cameraMainMenu;
	public GameObject lightsMainMenu;
	
	public GameObject nguiMenuRoot;
	
	public PanelLoadingScreenElements panelLoadingScreenElements;
	
	private bool IsLoadingLevel {
		get;
		set;
	}
	
	public void Awake()
	{
		// Starts the bar at 0.75, the same value CatapultLoadingScreen animates up to.
		this.panelLoadingScreenElements.SetLoadProgress(loadingBarStartPoint);
	}

	public void Start()
	{
		this.IsLoadingLevel = false;
		this.IsLevelLoaded = false;
		GameController.Instance.MainMenuController = this;
		
		Application.targetFrameRate = 30;
		
		this.StartCoroutine(LoadLevelAsyncAdditive());
		this.StartCoroutine(LoadingScreenHelper.AnimatedLoadingScreen(this.panelLoadingScreenElements, 1.5f, MainMenu.loadingBarStartPoint, 1.0f));
	}

	public void Update()
	{
		if (GameController.Instance == null) {
			return;
		}

		// F12 toggles the on-screen console, but only while debug controls are enabled.
		if (DraroviaGlobals.enableDebugControls && Input.GetKeyDown(KeyCode.F12)) {
			OnScreenConsole.Instance.ToggleEnabled();
		}
	}
	
	IEnumerator LoadLevelAsyncAdditive() 
	{
		this.IsLoadingLevel = true;
		AsyncOperation async = Application.LoadLevelAdditiveAsync("s1_lvl_megashapes");
		// Yielding the AsyncOperation resumes the coroutine only after the scene has finished
		// loading, so the lines below run once the level is present.
		yield return async;
		this.IsLoadingLevel = false;
		this.IsLevelLoaded = true;
		
		this.cameraMainMenu.gameObject.SetActive(false);
		if (this.nguiMenuRoot != null) {
			this.nguiMenuRoot.SetActive(false);
		}
		else {
			log.Error(Logger.User.Fendario, "nguiMenuRoot == null");
		}
	}
	
	private bool IsLevelLoaded {
		get;
		set;
	}

	public void EnableStateSpecificItems(bool flag)
	{
		this.lightsMainMenu.SetActive(flag);
	}
}
