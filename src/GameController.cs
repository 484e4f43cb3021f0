/*
 * A persistent singleton MonoBehaviour that owns the game-wide services. It builds them in
 * Initialize on the first Awake, keeps its parent object across scene loads and destroys any later
 * copy. It stores player progress (longest flights per terrain seed, total and current-level
 * distance, level, time shift uses) in EncryptedPlayerPrefs and derives XP from flight meters.
 * Static lists hold labels and home-expansion objects that may register before the instance
 * exists; the Perform methods prune destroyed entries and reapply fonts, texts or unlock checks.
 * It also polls game news every 60 seconds, fetches reward probabilities once and pauses a running
 * flight when the Ouya SDK reports a pause.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public sealed class GameController : MonoBehaviour, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, IWebserviceResponseHandler<WSResponseGameNews>, IWebserviceResponseHandler<WSResponseRewardProbabilities>
{ 
	private static readonly Logger log = new Logger(typeof(GameController));
	
    public bool useAsianFont = false;
    public UIFont fontWestern32 = null;
    public UIFont fontAsian32 = null;
	public ToyBoxItemHolder toyBoxItemHolder = null;

    private static GameController instance = null;
    private LevelController levelController = null;
    /// <summary>
    /// These lists are static so objects can register before any instance exists. Entries stay
    /// until a Perform method prunes the destroyed ones.
    /// </summary>
    private static List<UILabel> autoFontswitchLabels = new List<UILabel>();
    private static List<HomeExpansionUnlock> homeExpansionObjects = new List<HomeExpansionUnlock>();
    private static List<KeyValuePair<UILabel, string>> autoLocaLabels = new List<KeyValuePair<UILabel,string>>();

    public OUYAButtonSprites ouyaButtonSprites;
    public GameObject prefabBuildInfo;

    public float xpReferenceStartValue = 4000.0f;

    /// <summary>
    /// Runs once when the type is first used, so any label announced by UILabelLocalizer is added
    /// to AutoLocaLabels and translated even before an instance exists.
    /// </summary>
    static GameController()
    {
        UILabelLocalizer.OnAddLabelToAutoLocaList += AddLabelToAutoLocaList;
    }

    public UIFont CurrentFont32
    {
        get
        {
            return this.useAsianFont ? this.fontAsian32 : this.fontWestern32;
        }
    }

	#region Properties ============================

	public static GameController Instance
	{
		get { return instance; }
		private set { instance = value; }
	}

	public int SelectedStage { get; set; }

	public int SelectedLevel { get; private set; }

	public string SelectedLevelName { get; private set; }

	public LevelController LevelController
	{
		get 
		{
			// Cached after the first lookup; StartLevel clears the cache so the next access finds
			// the controller of the new scene. If the path object is missing, Find returns null
			// and the chained call throws.
			if (levelController == null)
			{
				levelController = GameObject.Find(SceneHierarchy.pathLevelLogic).GetComponentInChildren<LevelController>();
			}
			return levelController;
		}
	}

	public LocaUpdateManager LocaUpdateManager { get; set; }

	public DownloadManager DownloadManager { get; private set; }
	public PopupHelper PopupHelper { get; private set; }
	public FadeInOutCS FadeInOut { get; private set; }

    public WSResponseGameNews LatestGameNews { get; private set; }

    public WSResponseRewardProbabilities LatestRewardProbabilities { get; private set; }

	public MainMenu MainMenuController { get; set; }

	public bool SwitchToLevelSelect { get; set; }

	public bool DebugMenuActive { get; set; }
	public static FSMSystem MainMenuFsmSystem { get; set; }
    
    public WWWCachedTextureLoader WWWCachedTextureLoader { get; private set; }

    public HighscoresController HighscoresController { get; private set; }

    private static List<UILabel> AutoFontswitchLabels
    {
        get { return autoFontswitchLabels; }
    }

    private static List<HomeExpansionUnlock> HomeExpansionObjects
    {
        get { return homeExpansionObjects; }
    }

    private static List<KeyValuePair<UILabel, string>> AutoLocaLabels
    {
        get { return autoLocaLabels; }
    }

    public static float NGUICurrentManualHeight { get; set; }

    public GameStatsController GameStatsController { get; private set; }

    public MissionsController MissionsController { get; private set; }

    public int NumTimeShiftUsesLeft { get; private set; }

    public float DebugTimeAtLevelLoadStart { get; set; }

    public string PlayerName
    {
        get
        {
            return PlayerPrefs.GetString(PlayerPrefsKeys.playerNickname, string.Empty);
        }
        set
        {
            // Longer names are cut to the first 15 characters, so a 20-character name loses its
            // last 5. A null value skips the trim and is passed straight to PlayerPrefs.
            if (value != null && value.Length > DraroviaGlobals.maxPlayerNameLength)
            {
                value = value.Substring(0, DraroviaGlobals.maxPlayerNameLength);
            }
            PlayerPrefs.SetString(PlayerPrefsKeys.playerNickname, value);
        }
    }

    public BankAccount BankAccount { get; private set; }

	public ToyBoxManager ToyBoxManager { get; private set; }

	public AbstractMenuButtonInput MenuButtonInput { get; private set; }

	private float TimeSinceLastNewsCheck { get; set; }

    public float GetPreviousLongestFlight(int terrainSeed)
    {
        // The key is the prefix plus the seed, so seed 3 reads "Player.LongestFlightDistance.3". A
        // seed that was never stored gives 0.
        return EncryptedPlayerPrefs.GetFloat(PlayerPrefsKeys.playerLongestFlight + terrainSeed.ToString(), 0.0f);
    }

    public void SetPreviousLongestFlight(int terrainSeed, float value)
    {
        EncryptedPlayerPrefs.SetFloat(PlayerPrefsKeys.playerLongestFlight + terrainSeed.ToString(), value);
    }

    public void ResetPreviousLongestFlight()
    {
        // Overwrites every seed from 0 to MaxSeed - 1 with 0 rather than deleting the keys.
        for (int i = 0; i < EndlessTerrain.MaxSeed; i++)
        {
            SetPreviousLongestFlight(i, 0.0f);
        }
    }

    public float GetMaxPreviousLongestFlight()
    {
        float longestFlight = 0.0f;
        // Scans every seed's stored value. The result stays 0 when nothing has been stored yet.
        for (int i = 0; i < EndlessTerrain.MaxSeed; i++)
        {
            float tempFlight = GetPreviousLongestFlight(i);
            if (tempFlight > longestFlight)
                longestFlight = tempFlight;
        }
        return longestFlight;
    }

    public float TotalFlightMeters
    {
        get
        {
            return EncryptedPlayerPrefs.GetFloat(PlayerPrefsKeys.playerTotalFlightDistance, 0.0f);
        }
        set
        {
            EncryptedPlayerPrefs.SetFloat(PlayerPrefsKeys.playerTotalFlightDistance, value);
        }
    }

    public float CurrentPlayerLevelFlightMeters
    {
        get
        {
            return EncryptedPlayerPrefs.GetFloat(PlayerPrefsKeys.playerCurrentLevelFlightDistance, 0.0f);
        }
        set
        {
            EncryptedPlayerPrefs.SetFloat(PlayerPrefsKeys.playerCurrentLevelFlightDistance, value);
        }
    }

    public int PlayerLevel
    {
        get
        {
            // Defaults to 1 on a fresh profile, so the level-up distance used as a divisor in the
            // XP formulas is not zero.
            return EncryptedPlayerPrefs.GetInt(PlayerPrefsKeys.playerLevel, 1);
        }
        set
        {
            EncryptedPlayerPrefs.SetInt(PlayerPrefsKeys.playerLevel, value);
        }
    }

    public string PlayerRankLocalized
    {
        get
        {
            int currentLevel = GameController.Instance.PlayerLevel;
            string locaCode = "PlayerLevel.RankName." + currentLevel.ToString();
            string playerRankName = string.Empty;
            // The result is empty when the table has no rank name for this level, for example when
            // "PlayerLevel.RankName.7" does not exist.
            if (Loca.Exists(locaCode))
            {
                playerRankName += Loca.Get(locaCode);
            }
            return playerRankName;
        }
    }

    public float PlayerCurrentLevelXP
    {
        get
        {
            // Fraction of the current level completed. At level 2 with the default reference of
            // 4000, the level-up distance is 8000, so 6000 meters gives 0.75; values past the
            // distance are clamped to 1.
            return Mathf.Clamp01(this.CurrentPlayerLevelFlightMeters / GetPlayerLevelUpDistance(this.PlayerLevel));
        }
    }

    public SocialManager SocialManager { get; private set; }

	#endregion
	
	#region Methods ===============================
	
    public void Awake()
    {
        // The first instance becomes the singleton and initializes. A later copy, such as one
        // brought in by reloading the scene, destroys its own parent before Initialize can run, so
        // no listener or event is subscribed twice.
        if (GameController.Instance == null)
        {
            GameController.Instance = this;
            // The whole parent hierarchy survives scene loads, not just this component.
            GameObject.DontDestroyOnLoad(this.transform.parent);
            this.Initialize();
        }
        else
        {
            GameObject.Destroy(transform.parent.gameObject);
        }
    }

    [Obsolete("Level is now loaded automatically after start anyway.")]
    private void DebugAutoStartLevelIfSet()
    {
        if (DraroviaGlobals.debugStartLevelName != string.Empty)
        {
            // s4_intro_lvl01
            string[] split = DraroviaGlobals.debugStartLevelName.Split('_');
            if (split != null && split.Length > 0)
            {
                // For the name "s4_intro_lvl01", the first part is "s4", and trimming the leading
                // 's' leaves "4", so the stage is 4. int.Parse throws if the remainder is not
                // numeric.
                this.SelectedStage = int.Parse(split[0].TrimStart('s'));
            }

            this.StartLevel(DraroviaGlobals.debugStartLevelName);
        }
    }

	private void Initialize()
	{
		// Paired with the unregistration in OnApplicationQuit.
		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);

        if (DraroviaGlobals.enableDebugOutput == false)
        {
            Logger.DisableDebugOutput();
        }

        GameStatsManager.Instance.AddEvent("GameStart", -1);

        // Initialize ingame score managers
        this.BankAccount = new BankAccount();
        this.ToyBoxManager = new ToyBoxManager(toyBoxItemHolder);
        this.GameStatsController = new GameStatsController();
        // Links the stats controller to this class so that player level-ups trigger the home
        // expansion check.
        this.GameStatsController.OnGameEventReported += OnGameEventReported;
        this.MissionsController = new MissionsController();

		this.MenuButtonInput = new OuyaUnityMenuButtonInput();
			
        this.DownloadManager = new GameObject("download_manager", typeof(DownloadManager)).GetComponent<DownloadManager>();

		// PopupHelper, MainMenuController, FadeInOut and WWWCachedTextureLoader each stay null
		// when their scene object is not found.
		GameObject popupHelper = GameObject.Find(SceneHierarchy.pathPopupHelper);
		if (popupHelper != null)
		{
			this.PopupHelper = popupHelper.GetComponent<PopupHelper>();
		}

		GameObject.DontDestroyOnLoad(this.DownloadManager.gameObject);

		GameObject mainMenu = GameObject.Find(SceneHierarchy.pathMainMenu);
		if (mainMenu != null)
		{
			MainMenuController = mainMenu.GetComponent<MainMenu>();
		}
		
		ButtonController.OnButtonEvent += OnButtonControllerButtonEvent;

		this.DebugMenuActive = false;
		if (!DraroviaGlobals.enableDebugControls)
		{
			this.DebugMenuActive = false;
		}
		
		// Applies the current font and localized texts to labels that registered before this
		// instance existed. Instance is already set at this point, which
		// PerformAutoLabelFontswitch relies on.
		PerformAutoLabelFontswitch();
		PerformAutoLocalization();

		// Update calls LocaUpdateManager and MenuButtonInput without checking them, so both must
		// be created here before the first frame.
		this.LocaUpdateManager = new LocaUpdateManager();
		this.LocaUpdateManager.Start();

        this.HighscoresController = new HighscoresController();

		GameObject fadeInOut = GameObject.Find(SceneHierarchy.pathFadeInOut);
		if (fadeInOut != null)
		{
			FadeInOut = fadeInOut.GetComponent<FadeInOutCS>();
		}
		
		SwitchToLevelSelect = false;

        GameObject wwwCachedTextureLoader = GameObject.Find(SceneHierarchy.pathCachedTextureLoader);
        if (wwwCachedTextureLoader != null)
        {
            WWWCachedTextureLoader = wwwCachedTextureLoader.GetComponent<WWWCachedTextureLoader>();
        }

        // A profile with no stored value starts with 5 time shift uses.
        this.NumTimeShiftUsesLeft = EncryptedPlayerPrefs.GetInt(PlayerPrefsKeys.numTimeShiftUsesLeft, 5);

        Options.Initialize();

        this.SocialManager = new SocialManager();
        this.SocialManager.Start();
        // Each value is cleared before its request. The results arrive later through the matching
        // OnWebserviceResponse or OnWebserviceError overload.
        LatestGameNews = null;
        RequestGameNews();

        LatestRewardProbabilities = null;
        RequestRewardProbabilities();

        log.InfoJG("SystemInfo.deviceModel = " + SystemInfo.deviceModel);
        log.InfoJG("SystemInfo.operatingSystem = " + SystemInfo.operatingSystem);
        log.InfoJG("SystemInfo.deviceType = " + SystemInfo.deviceType.ToString());
        log.InfoJG("SystemInfo.deviceName = " + SystemInfo.deviceName);
        log.InfoJG("SystemInfo.processorType = " + SystemInfo.processorType);
        log.InfoJG("SystemInfo.graphicsDeviceID = " + SystemInfo.graphicsDeviceID.ToString());
        log.InfoJG("SystemInfo.graphicsDeviceName = " + SystemInfo.graphicsDeviceName);
        log.InfoJG("SystemInfo.deviceUniqueIdentifier = " + DeviceHelpers.DeviceId);
    }

	private void OnButtonControllerButtonEvent(ButtonController.ButtonEvent buttonEvent)
	{
		// Plays a click sound for button up and down events; any other event is ignored.
		switch (buttonEvent)
		{
		case ButtonController.ButtonEvent.ButtonUp:
			AudioController.Play("button_click_up");
			break;
		case ButtonController.ButtonEvent.ButtonDown:
			AudioController.Play("button_click_down");
			break;
		}
	}

	// Update is called once per frame
	public void Update()
	{
		this.LocaUpdateManager.Update();
		this.MenuButtonInput.Update();

        // RequestGameNews resets this timer itself, so a manual request also restarts the
        // 60-second interval.
        TimeSinceLastNewsCheck += Time.deltaTime;
        if (TimeSinceLastNewsCheck > 60)
        {
            TimeSinceLastNewsCheck = 0;
            RequestGameNews();
        }
	}

	public void StartLevel(int stage, int level)
	{
		this.SelectedStage = stage;
		this.SelectedLevel = level;

		// The format pads the level to two digits, so stage 2, level 5 gives "s2_lvl_05" and level
		// 12 gives "s2_lvl_12".
		string levelFullName = "s" + stage.ToString() + "_lvl_" + string.Format("{0:00}", level);
		StartLevel(levelFullName);
	}
	
	private void StartLevel(string levelFullName)
	{
		// Clears the cached controller so the LevelController property looks it up again in the
		// new scene.
		this.levelController = null;
		this.SelectedLevelName = levelFullName;

		SceneFSM.SwitchState(levelFullName);
	}

	public void StartLevelSelect()
	{
		string levelFullName = "catapult_menu";

		LoadingScreen.LoadNextLevel(levelFullName, false);

		this.SwitchToLevelSelect = true;
	}

	public static void AddLabelToAutoFontswitchList(UILabel label)
	{
		// Null labels are ignored. The font is applied at once only if an instance exists;
		// otherwise the label gets it when Initialize calls PerformAutoLabelFontswitch.
		if (label != null)
		{
			AutoFontswitchLabels.Add(label);

			if (GameController.Instance != null)
			{
				label.font = GameController.Instance.CurrentFont32;
			}
		}
	}

	public static void PerformAutoLabelFontswitch()
	{
		// nullable UILabel ptr fail
		int numLabelsRemoved = AutoFontswitchLabels.RemoveAll(
			delegate(UILabel item)
			{
				return item == null;
			}
		);
		
		if (numLabelsRemoved > 0)
		{
			log.InfoJG("Removed " + numLabelsRemoved.ToString() + " label(s) from auto fontswitch list.");
		}

		foreach(UILabel label in autoFontswitchLabels)
		{
			if (label != null)
			{
				// Requires Instance to be set, because CurrentFont32 is read from it without a
				// check.
				label.font = GameController.Instance.CurrentFont32;
			}
			else
			{
				log.Warn(Logger.User.Juergen, "Cannot apply font to label, because label is null.");
			}
		}
	}

	public static void AddToHomeExpansionList(HomeExpansionUnlock homeExpansionUnlockObject)
	{
		// An entry is added only if both the component and its GameObject compare non-null. Its
		// unlock state is checked immediately only when the controller already exists.
		if (homeExpansionUnlockObject != null && homeExpansionUnlockObject.gameObject != null)
		{
			HomeExpansionObjects.Add(homeExpansionUnlockObject);

			if (Instance != null)
			{
				homeExpansionUnlockObject.CheckUnlockState();
			}
		}
	}

	public static void PerformHomeExpansionUpgradeCheck()
	{
		// nullable ptr fail
		int numItemsRemoved = HomeExpansionObjects.RemoveAll
			(delegate(HomeExpansionUnlock item)
			 {
				// Prunes entries whose component or GameObject has been destroyed.
				return item == null || item.gameObject == null;
			 }
			);

		if (numItemsRemoved > 0)
		{
			log.InfoJG("Removed " + numItemsRemoved.ToString() + " HomeExpansionUnlock(s) from auto check list.");
		}

		foreach(HomeExpansionUnlock expansion in homeExpansionObjects)
		{
			if (expansion != null)
			{
				expansion.CheckUnlockState();
			}
			else
			{
				log.Warn(Logger.User.Juergen, "Cannot check unlock state because expansion object is null.");
			}
		}
	}

	public static void AddLabelToAutoLocaList(UILabel label, string locaCode)
	{
		if (label != null)
		{
			// Adding the same label twice keeps both entries. Each refresh applies them in list
			// order, so the later code's text wins.
			AutoLocaLabels.Add(new KeyValuePair<UILabel, string>(label, locaCode));

			// Unlike the font list, the text is set at once whether or not an instance exists.
			label.text = Loca.Get(locaCode);
		}
	}

	public static void PerformAutoLocalization()
	{
        // nullable UILabel ptr fail
		int numLabelsRemoved = AutoLocaLabels.RemoveAll
			(delegate(KeyValuePair<UILabel, string> item)
			 {
				return item.Key == null;
			 }
			);

		if (numLabelsRemoved > 0)
		{
			log.InfoJG("Removed " + numLabelsRemoved.ToString() + " label(s) from auto loca list.");
		}

		foreach(KeyValuePair<UILabel, string> label in autoLocaLabels)
		{
			if (label.Key != null)
			{
                // Every call looks up each stored code in Loca again, rather than reusing text
                // from an earlier pass.
                label.Key.text = Loca.Get(label.Value);
			}
			else
			{
				log.Warn(Logger.User.Juergen, "Cannot apply localized text to label, because label is null. Text: " + Loca.Get(label.Value));
			}
		}
	}

	#endregion

    public void SetTimeshiftUsesLeft(int numUsesLeft)
    {
        // Negative counts are stored as 0, so passing -2 saves 0 uses.
        if (numUsesLeft < 0)
        {
            numUsesLeft = 0;
        }
        this.NumTimeShiftUsesLeft = numUsesLeft;
        EncryptedPlayerPrefs.SetInt(PlayerPrefsKeys.numTimeShiftUsesLeft, this.NumTimeShiftUsesLeft);
    }

	#region Interface implementation
    
	#region IOnApplicationPauseListener

    public void OuyaOnPause()
    {
        PauseGame(true);
    }

    public void OuyaOnResume()
    {
        PauseGame(false);
    }

    /// <summary>
    /// Only a pause acts; resuming does nothing here. The cached field is read directly, so no
    /// scene lookup happens, and only a level in the flight state is moved to the paused state.
    /// </summary>
    private void PauseGame(bool isPaused)
    {
        log.InfoRA("Application paused: " + isPaused.ToString());

		if (isPaused == true)
		{
			if (this.levelController != null && this.levelController.LevelFsmSystem.CurrentStateName == "LevelStateFlight")
			{
				levelController.LevelFsmSystem.ChangeState("LevelStatePaused", null);
			}
		}
    }

    #endregion "IOnApplicationPauseListener"

    public void OnApplicationQuit()
    {
        // Unregister listeners before exit
        OuyaSDK.unregisterPauseListener(this);
        OuyaSDK.unregisterResumeListener(this);
    }

	#endregion "Interface implementation"

    public float GetPlayerLevelXPFromFlightMeters(float flightMeters)
    {
        // Unlike PlayerCurrentLevelXP, this is not clamped: at level 1 with the default reference,
        // 6000 meters gives 1.5.
        return flightMeters / GetPlayerLevelUpDistance(this.PlayerLevel);
    }

    public void RequestGameNews()
    {
        TimeSinceLastNewsCheck = 0;
        // Sends the platform, client version and current game language. The response is routed
        // back to this object's handler methods.
        Webservices.Instance.SendRequest<WSResponseGameNews>(new WSRequestGameNews(DraroviaGlobals.PlatformId, DraroviaGlobals.ClientVersion, Loca.GameLanguage), this);
    }

    private void RequestRewardProbabilities()
    {
        // Requested only once, from Initialize.
        Webservices.Instance.SendRequest<WSResponseRewardProbabilities>(new WSRequestRewardProbabilities(DraroviaGlobals.ClientVersion), this);
    }

    public float GetPlayerLevelUpDistance(int currentPlayerLevel)
    {
        // Level-up distance grows linearly with level: with the default reference of 4000, level 3
        // needs 12000 meters.
        return currentPlayerLevel * xpReferenceStartValue;
    }

    private void OnGameEventReported(AbstractGameEvent gameEvent)
    {
        // Every reported level-up re-checks all registered home expansion objects.
        if (gameEvent.GameEventType == GameEventType.PlayerLevelUp)
        {            
            GameController.PerformHomeExpansionUpgradeCheck();
        }
    }

#region IWebserviceResponseHandler<WSResponseGameNews> Members

    public void OnWebserviceResponse(WSResponseGameNews validResponse)
    {
        this.LatestGameNews = validResponse;
    }

    public void OnWebserviceError(WSResponseGameNews errorResponse)
    {
        // An error clears the news, so older news is not kept after a failed refresh.
        this.LatestGameNews = null;
    }

#endregion

#region IWebserviceResponseHandler<WSResponseRewardProbabilities> Members

    public void OnWebserviceResponse(WSResponseRewardProbabilities validResponse)
    {
        this.LatestRewardProbabilities = validResponse;
        // The server tables are stored here and also passed to NGUIRewardBox.
        NGUIRewardBox.UpdateProbabilityTablesFromServer(validResponse);
    }

    public void OnWebserviceError(WSResponseRewardProbabilities errorResponse)
    {
        // no fall back; use client defaults
    }

    #endregion
}
