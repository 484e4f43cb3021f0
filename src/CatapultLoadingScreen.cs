/*
 * Shows a loading bar that animates from 0 to 0.75 over 0.75 seconds, then after a few frames
 * starts the asynchronous load of the "catapult_menu" scene.
 */
using UnityEngine;

public class CatapultLoadingScreen : MonoBehaviour
{
	private readonly Logger log = new Logger(typeof(CatapultLoadingScreen));
	
	private const float loadingBarStartPoint = 0f;
	
	public PanelLoadingScreenElements panelLoadingScreenElements;
	
	private int NumUpdateFrames {
		get;
		set;
	}
	
	private bool LoadNewLevel {
		get;
		set;
	}
	
	public void Awake()
	{
		if (this.panelLoadingScreenElements != null) {
			this.panelLoadingScreenElements.SetLoadProgress(loadingBarStartPoint);
		}
		else {
			this.log.Error(Logger.User.Fendario, "panelLoadingScreenElements == null");
		}
		
		this.NumUpdateFrames = 0;
		this.LoadNewLevel = false;
		this.panelLoadingScreenElements.SetLoadProgress(loadingBarStartPoint);
	}

	public void Start()
	{
		this.StartCoroutine(LoadingScreenHelper.AnimatedLoadingScreen(this.panelLoadingScreenElements, 0.75f, loadingBarStartPoint, 0.75f));
	}
	
	public void Update()
	{
		this.NumUpdateFrames++;
		// The load starts on the fourth Update (count 4 > 3). LoadNewLevel keeps the request to
		// one, and the component then disables its own Update.
		if (this.NumUpdateFrames > 3) {
			if (!this.LoadNewLevel) {
				Application.LoadLevelAsync("catapult_menu");
				this.LoadNewLevel = true;
			}
			this.enabled = false;
		}
	}
}
