/*
 * Drives one level run. It builds a state machine of level states, each with its UI panels, and
 * owns the terrain, item, parallax and camera helpers. It also tracks the flight of the launched
 * character. Awake sends play to the main menu when no GameController exists; otherwise Start
 * wires everything together. Placing the character on the catapult starts the terrain and parallax
 * coroutines and item generation, and the launch message starts flight tracking. The finish
 * message stops these and, after a regular flight, records distance and experience before
 * switching to the submit-data state. Shield and forward-boost timing is shared state that hazards
 * read through IsShieldActive and DisableShield.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class LevelController : MonoBehaviour
{
    private static readonly Logger log = new Logger(typeof(LevelController));

    public enum EnvironmentState
    {
        Menu,
        Level
    }

    /// <summary>
    /// Set by OnMessageLevelLemmingLaunched and cleared by OnMessageLevelFinished; Update only does
    /// flight bookkeeping while this is true.
    /// </summary>
    public bool IsLemmingLaunched { get { return isLemmingLaunched; } set { isLemmingLaunched = value; } }

    public bool IsLevelFinished { get { return levelFinished; } set { levelFinished = value; } }

    public LemmingBaseBehavior GameCharacter { get { return gameCharacter; } set { gameCharacter = value; } }

    /// <summary>
    /// Space-separated text with eight numbers per replay frame, written by
    /// StoreGhostReplayAsLatest; it stays empty until that runs.
    /// </summary>
    public string LastFlightGhostData { get { return lastFlightGhostJsonData; } private set { lastFlightGhostJsonData = value; } }

    public int LastFlightGhostDataNrGhostFrames { get; set; }

    /// <summary>
    /// Created in Start; the IsLevelPaused, IsLevelStateFlight and IsLevelTutorialPaused properties
    /// dereference it, so reading them before Start throws a NullReferenceException.
    /// </summary>
    public FSMSystem LevelFsmSystem { get; set; }

    public int LastFlightDistance { get; private set; }

    public float LastFlightDistanceFloat { get; private set; }
    
    public float LastFlightDuration { get; private set; }
    
    public float TimeSinceLastPowerMove { get { return timeSinceLastPowerMove; } private set { timeSinceLastPowerMove = value; } }

    public ItemGenerator ItemGenerator { get; private set; }

    public ItemPoolManager ItemPoolManager { get; private set; }

    public ITerrainQuery TerrainQuery { get; private set; }

    public ItemActivator ItemActivator { get; set; }

    public int NumCoinsCollectedInLevel { get; private set; }

    /// <summary>
    /// Found by scene path on first access and cached; if GameObject.Find returns null, the
    /// GetComponent call throws.
    /// </summary>
    public CameraController LevelCameraController
    {
        get
        {
            if(levelCameraController == null)
            {
                levelCameraController = GameObject.Find(SceneHierarchy.pathLevelCameraController).GetComponent<CameraController>();
            }
            return levelCameraController;
        }
    }

    public GhostPlayer GhostPlayer
    {
        get
        {
            if(ghostPlayer == null)
            {
                ghostPlayer = GameObject.Find(SceneHierarchy.pathLevelGhostPlayer).GetComponent<GhostPlayer>();
            }
            return ghostPlayer;
        }
    }

    public AbstractCoinMagnetFollower.CoinFollowBehaviour CoinMagnetBehaviour { get { return coinMagnetBehaviour; } set { coinMagnetBehaviour = value; } }

    public bool IsCoinMagnetPowerupEnabled { get { return isCoinMagnetPowerupEnabled; } set { isCoinMagnetPowerupEnabled = value; } }

    /// <summary>
    /// Write-only switch: true copies ForwardBoostDistance into CurrentForwardBoostDistance, and
    /// false zeroes it. The boost counts as active while the character's x position is below that
    /// distance.
    /// </summary>
    public bool ForwardBoostEnabled
    {
        set
        {
            if(value)
            {
                CurrentForwardBoostDistance = ForwardBoostDistance;
            }
            else
            {
                CurrentForwardBoostDistance = 0;
            }
        }
    }

    public Transform SlideLemmingLaunchPoint { get; private set; }
    
    /// <summary>
    /// Read again on every pass of the UpdateEndlessTerrain loop, so the interval changes as soon
    /// as a boost distance is set or cleared.
    /// </summary>
    private float EndlessTerrainUpdateIntervalSeconds
    {
        get
        {
            // be motherfucking responsive during flight
            if(CurrentForwardBoostDistance > 0)
            {
                return 0.2f;
            }

            return 5;
        }
    }

    public EndlessTerrain EndlessTerrain { get; private set; }

    public MoodSettingManager MoodSettingManager { get; private set; }

    public ParallaxBackground ParallaxBackground { get; private set; }

    public HighscoreBalloonManager HighscoreBalloonManager { get { return highscoreBalloonManager; } }

    /// <summary>
    /// Compares the current state's name with the names registered in Start, so those names must
    /// stay in step with the constants below.
    /// </summary>
    public bool IsLevelPaused { get { return LevelFsmSystem.CurrentStateName == levelStatePausedName; } }

    public bool IsLevelStateFlight { get { return LevelFsmSystem.CurrentStateName == levelStateFlightName; } }

    public bool IsLevelTutorialPaused { get { return LevelFsmSystem.CurrentStateName == levelStateTutorialPausedName; } }

    public float ShieldActiveTime { get; set; }

    public float ShieldActiveTimeLeft { get; set; }

    /// <summary>
    /// True while timed shield remains, or while a boost distance is set and the character is less
    /// than 32 units past it. For example, with a boost distance of 500, the character stays
    /// protected until x reaches 532, after the boost itself ends at 500.
    /// </summary>
    public bool IsShieldActive
    {
        get
        {
            return ShieldActiveTimeLeft > 0  || (CurrentForwardBoostDistance > 0 && GameCharacter != null && GameCharacter.transform.position.x < CurrentForwardBoostDistance + 32f);
        }
    }

    /// <summary>
    /// Write-only: true restarts the countdown at ShieldActiveTime, and false zeroes it.
    /// </summary>
    public bool ShieldEnabled
    {
        set
        {
            if(value)
            {
                ShieldActiveTimeLeft = ShieldActiveTime;
            }
            else
            {
                ShieldActiveTimeLeft = 0;
            }
        }
    }
    
    /// <summary>
    /// Starts at float.MinValue so the first sampled height always replaces it; it is reset on each
    /// catapult placement.
    /// </summary>
    private float HighestAltitudeDuringFlight { get; set; }
    
    /// <summary>
    /// The same test as the boost part of IsShieldActive but without the 32-unit margin, so
    /// DisableShield can tell a real boost from the trailing shield.
    /// </summary>
    public bool IsForwardBoostActive
    {
        get
        {
            return (CurrentForwardBoostDistance > 0 && GameCharacter != null && GameCharacter.transform.position.x < CurrentForwardBoostDistance);
        }
    }
    
    public float CurrentForwardBoostDistance
    {
        get
        {
            return currentForwardBoostDistance;
        }
        set
        {
            currentForwardBoostDistance = value;
        }
    }
    
    private float currentForwardBoostDistance = 0;
    
    public float ForwardBoostDistance { get; set; }

    public LevelAssetsController LevelAssetsController { get; private set; }

    public PanelFinishedElements PanelFinishedElements { get; private set; }

    private bool isLemmingLaunched = false;
    
    private bool levelFinished = false;
    
    private LemmingBaseBehavior gameCharacter;

    private string lastFlightGhostJsonData = string.Empty;

    #region Editor fields
    /// <summary>
    /// Assigned in the editor; Awake reads its launch anchor point, and Start passes it into the
    /// launch state.
    /// </summary>
    public LevelStateLaunchController levelStateLaunchController;

    public LevelStateFlightController levelStateFlightController;
    
    public bool itemActivatorEnabledInEditor;
    
    /// <summary>
    /// These three values go to the ItemActivator constructor each time the character is placed on
    /// the catapult.
    /// </summary>
    public float itemActivatorVisibleDistanceX = 28.0f;
    
    public float itemActivatorVisibleDistanceY = 30.0f;
    
    public float itemActivatorTolerance = 5.0f;

    /// <summary>
    /// Applied to Time.timeScale on level entry; 0.9 makes the game run at 90% speed.
    /// </summary>
    public float gameTimeScale = 0.9f;
    #endregion

    #region Editor fields - moods
    public MoodSettingHolder moodSettings;

    public List<ParallaxLayer> parallaxLayers;
    #endregion

    private CameraController levelCameraController;
    
    private GhostPlayer ghostPlayer;

    private AbstractCoinMagnetFollower.CoinFollowBehaviour coinMagnetBehaviour;

    private bool isCoinMagnetPowerupEnabled;

    #region State names
    /// <summary>
    /// These names are passed to the state machine in Start and compared by the Is* properties;
    /// renaming one side alone breaks those checks.
    /// </summary>
    private const string levelStatePausedName = "LevelStatePaused";
	private const string levelStateFlightName = "LevelStateFlight";
    //levelStateTutorialPaused must be accessable from TutorialController
	public const string levelStateTutorialPausedName = "LevelStateTutorialPaused";
    #endregion

    #region Terrain and parallax updates
    /// <summary>
    /// The coroutine is started and stopped by this string, so it must match the name of the
    /// UpdateParallaxRepositioning method.
    /// </summary>
    private const string parallaxBackgroundCoroutineName = "UpdateParallaxRepositioning";

    /// <summary>
    /// Passed to EndlessTerrain.Initialize when the character is placed on the catapult.
    /// </summary>
    private float terrainPartLength = 256f;

    private float parallaxRepositionUpdateIntervalSeconds = 0.2f;
    #endregion

    #region Balloons
    private bool itemActivatorEnabledInEditorInternal;

    public HighscoreBalloonManager highscoreBalloonManager;
    #endregion
    
    #region Player has a new power sign
    /// <summary>
    /// Starts at the 2-second minimum; the power-move checks need strictly more, so the first
    /// Update's deltaTime already allows a move.
    /// </summary>
    private float timeSinceLastPowerMove = minTimeBetweenPowerMoves;
    
    private const float minTimeBetweenPowerMoves = 2f;
    #endregion

    #region Lemming is running out of shield warning
    /// <summary>
    /// Seconds of shield left below which Update makes the shield blink.
    /// </summary>
    private const float lowShieldBlinkTimeThreshold = 6.0f;
    #endregion

    /// <summary>
    /// Runs before Start. Without a GameController, it records the scene name and switches to the
    /// main menu scene; Start then returns early on the same check.
    /// </summary>
    public void Awake()
    {
        if(GameController.Instance == null)
        {
            DraroviaGlobals.debugStartLevelName = Application.loadedLevelName;
            SceneFSM.SwitchState(UnitySceneNames.MainMenu);
            return;
        }
        
        // The item generator is optional here, but the item pool manager is not: a failed Find
        // throws on the GetComponent call.
        GameObject itemGeneratorGo = GameObject.Find(SceneHierarchy.pathItemGenerator);
        if(itemGeneratorGo != null)
        {
            ItemGenerator = itemGeneratorGo.GetComponent<ItemGenerator>();
        }
        ItemPoolManager = GameObject.Find(SceneHierarchy.pathItemPoolManager).GetComponent<ItemPoolManager>();

        SlideLemmingLaunchPoint = levelStateLaunchController.launchAnchorPoint;
        
        // Clears any boost or shield so a new scene starts unprotected.
        CurrentForwardBoostDistance = 0;
        ShieldActiveTimeLeft = 0;
    }
    
    public void Start()
    {
        // Awake has loaded the main menu instead.
        if(GameController.Instance == null)
        {
            return;
        }

        NumCoinsCollectedInLevel = 0;
        
        HighestAltitudeDuringFlight = float.MinValue;

        Application.targetFrameRate = 60;
        
        LastFlightDuration = 0.0f;
        
        // Each state receives the panel declarations found under the level UI camera; the state
        // names are the keys used by ChangeState and the Is* properties.
        List<AbstractFSMState> fsmStates = new List<AbstractFSMState>();
        fsmStates.Add(new LevelStateMenuMain("LevelStateMenuMain", new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelMenuMainElements>()}));
        fsmStates.Add(new LevelStateLaunch("LevelStateLaunch", levelStateLaunchController, new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelLaunchElements>(), GetPanelDeclaration<PanelDebugInfo>()}));
        fsmStates.Add(new LevelStateFlight(levelStateFlightName, levelStateFlightController, new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelFlightElements>(), GetPanelDeclaration<PanelDebugInfo>(), GetPanelDeclaration<PanelMissionAccomplishedElements>()}));
        fsmStates.Add(new LevelStateSubmitData("LevelStateSubmitData"));
        fsmStates.Add(new LevelStateFinished("LevelStateFinished", new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelFinishedElements>(), GetPanelDeclaration<PanelMissionsElements>(), GetPanelDeclaration<PanelOptionsIngameElements>(), GetPanelDeclaration<PanelDebugInfo>()}));
        fsmStates.Add(new LevelStateToyBox("LevelStateToyBox", new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelToyBoxBackgroundElements>(), GetPanelDeclaration<PanelToyBoxCategoriesElements>(), GetPanelDeclaration<PanelToyBoxItemsElements>()}));
        fsmStates.Add(new LevelStatePaused(levelStatePausedName, new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelPausedElements>(), GetPanelDeclaration<PanelMissionsElements>(), GetPanelDeclaration<PanelOptionsIngameElements>(), GetPanelDeclaration<PanelDebugInfo>()}));
        fsmStates.Add(new LevelStateViewHighscores("LevelStateViewHighscores", GetPanelDeclaration<PanelViewHighscoresElements>()));
        fsmStates.Add(new LevelStateRewardBoxes("LevelStateRewardBoxes", new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelRewardBoxElements>()}));
        fsmStates.Add(new LevelStateTutorialPaused(levelStateTutorialPausedName, new AbstractPanelDeclarations[]{GetPanelDeclaration<PanelTutorialPausedElements>()}));
        fsmStates.Add(new LevelStateWaitForMissionAchievedWidget("LevelStateWaitForMissionAchievedWidget", GetPanelDeclaration<PanelMissionAccomplishedElements>()));
        LevelFsmSystem = FSMSystem.CreateFSM("level_state", fsmStates, string.Empty);

        // Looked up again to keep a direct reference for other code; a missing panel is only
        // logged.
        PanelFinishedElements = GetPanelDeclaration<PanelFinishedElements>();
        if(PanelFinishedElements == null)
        {
            log.Error(Logger.User.Fendario, "PanelFinishedElements == null");
        }

        LastFlightDistance = 0;
        LastFlightDistanceFloat = 0;
        
        IsLemmingLaunched = false;
        
        IsLevelFinished = false;
        
        TerrainQuery = new ColliderTerrainQuery();
        EndlessTerrain = new EndlessTerrain();
        // The terrain query first gets the current prefabs. Then both it and this controller
        // subscribe, so every later terrain update refreshes the query and reapplies the render
        // flags.
        TerrainQuery.OnMessageTerrainRegenerated(EndlessTerrain.GetTerrainPrefabs());       
        EndlessTerrain.OnTerrainUpdated += OnMessageTerrainRegenerated;
        EndlessTerrain.OnTerrainUpdated += TerrainQuery.OnMessageTerrainRegenerated;

        // moodSettings is assigned in the editor; if it is null, this line throws.
        MoodSettingManager = new MoodSettingManager(moodSettings.moodSettings);
        ParallaxBackground = new ParallaxBackground(parallaxLayers);

        GameObject assetsControllerGo = GameObject.Find(SceneHierarchy.pathLevelAssets);
        // Level assets are optional and start hidden; SetEnvironment shows them when switching to
        // the Level environment.
        if(assetsControllerGo != null)
        {
            LevelAssetsController = assetsControllerGo.GetComponent<LevelAssetsController>();
            LevelAssetsController.EnableAssets(false);
        }
        
        // Maps each camera enum name to its scene id; the CamLevel camera is the initial one.
        Dictionary<string, string> levelCameraIds = new Dictionary<string, string>();
        levelCameraIds.Add(LevelCameraIds.CamLevel.ToString(), "camera_level");
        levelCameraIds.Add(LevelCameraIds.CamMenu.ToString(), "camera_menu");
        levelCameraIds.Add(LevelCameraIds.CamMenuFadeIn.ToString(), "camera_menu_fade_in");
        LevelCameraController.Initialize(LevelCameraIds.CamLevel.ToString(), levelCameraIds, "camera_transition_helper");

        // Subscribes so that floor-bounce events reported anywhere reach the character through
        // OnGameEventReported.
        GameController.Instance.GameStatsController.OnGameEventReported += OnGameEventReported;
        
        OnMessageLevelEntered();
    }
    
    /// <summary>
    /// Flight bookkeeping runs only while a launched, unfinished flight has a character. The
    /// power-move timer and the item activator update every frame regardless.
    /// </summary>
    public void Update()
    {
        if(IsLemmingLaunched && !IsLevelFinished && GameCharacter != null)
        {
            // remember highest point during flight
            if(GameCharacter.transform.position.y > HighestAltitudeDuringFlight)
            {
                HighestAltitudeDuringFlight = GameCharacter.transform.position.y;
            }

            // update flight duration; time machine might be in slow motion
            if (!GameCharacter.TimeMachine.InSlowMotion)
            {
                LastFlightDuration += Time.deltaTime;
            }

            // The countdown can go slightly below zero; every check treats values of zero or less
            // as having no timed shield.
            if(ShieldActiveTimeLeft > 0)
            {
                ShieldActiveTimeLeft -= Time.deltaTime;
            }

            // Shows the shield to match IsShieldActive each frame; the blink step below may then
            // hide it again.
            GameCharacter.EnableShield(IsShieldActive);

            // when shield is running out, make it blink
            if(ShieldActiveTimeLeft > 0 && ShieldActiveTimeLeft < lowShieldBlinkTimeThreshold)
            {
                // Takes the fractional part of the remaining seconds. For example, 4.25 left gives
                // 0.25, which is 0.3 or less, so the shield is hidden; 4.6 gives 0.6, so it is
                // shown. Below 6 seconds this hides the shield for the last 0.3 of each second.
                float shieldTimeFraction = ShieldActiveTimeLeft - Mathf.FloorToInt(ShieldActiveTimeLeft);
                if(shieldTimeFraction > 0.3f)
                {
                    GameCharacter.EnableShield(IsShieldActive);
                }
                else
                {
                    GameCharacter.EnableShield(false);
                }
            }
        }

        TimeSinceLastPowerMove += Time.deltaTime;

        if(ItemActivator != null)
        {
            ItemActivator.Update();
        }
    }

    public void LateUpdate()
    {
        if(ParallaxBackground != null)
        {
            ParallaxBackground.UpdateMove();
        }
    }

    /// <summary>
    /// Outside the cooldown, sets vertical velocity to -20, keeps x and zeroes z, then restarts the
    /// cooldown; requests inside the cooldown are dropped. It needs GameCharacter to be set.
    /// </summary>
    public void RequestPowerMoveDown()
    {
        if(TimeSinceLastPowerMove > minTimeBetweenPowerMoves)
        {
            GameCharacter.RBody.velocity = new Vector3(GameCharacter.RBody.velocity.x, -20, 0);
            TimeSinceLastPowerMove = 0;
        }
    }

    /// <summary>
    /// The same as RequestPowerMoveDown but with an upward velocity of 5, sharing the same cooldown
    /// timer.
    /// </summary>
    public void RequestPowerMoveUp()
    {
        if(TimeSinceLastPowerMove > minTimeBetweenPowerMoves)
        {
            GameCharacter.RBody.velocity = new Vector3(GameCharacter.RBody.velocity.x, 5, 0);
            TimeSinceLastPowerMove = 0;
        }
    }
    
    public void OnMessageLevelEntered()
    {
        Time.timeScale = gameTimeScale;
    }
    
    /// <summary>
    /// Prepares a new run. The terrain is initialized before its update coroutine starts, the
    /// counters are reset, and items are regenerated. A fresh ItemActivator then follows the
    /// character, so GameCharacter and ItemGenerator must both be set.
    /// </summary>
    public void OnMessageLemmingPlacedOnCatapult()
    {
        EndlessTerrain.Initialize(terrainPartLength);
        StartCoroutine("UpdateEndlessTerrain");
        InitializeParallaxBackground();

        GameController.Instance.LevelController.HighscoreBalloonManager.RequestPlayerScores();
        
        NumCoinsCollectedInLevel = 0;
        
        HighestAltitudeDuringFlight = float.MinValue;
        
        ItemGenerator.RemoveAllGeneratedItems();
        ItemGenerator.GenerateItemsStart();
        
        ItemActivator = new ItemActivator(GameCharacter.transform, itemActivatorVisibleDistanceX, itemActivatorVisibleDistanceY, itemActivatorTolerance);
        itemActivatorEnabledInEditorInternal = itemActivatorEnabledInEditor;
   
        GameCharacter.EnableShield(false);

        ApplyDebugRenderState();
    }

    private void InitializeParallaxBackground()
    {
        Camera levelCamera = LevelCameraController.GetCamera(LevelCameraIds.CamLevel.ToString());
        if(levelCamera != null)
        {
            // Parallax is tied to the level camera; without it, only a warning is logged, but the
            // repositioning coroutine still restarts below.
            ParallaxBackground.Initialize(levelCamera.transform, levelCamera);
        }
        else
        {
            log.Warn(Logger.User.Welvetro, "Could not initialize parallax background - level camera is null");
        }

        // stop any coroutine in case this is called more than once
        StopCoroutine(parallaxBackgroundCoroutineName);
        StartCoroutine(parallaxBackgroundCoroutineName);
    }
    
    /// <summary>
    /// Guarded so repeated launch messages are ignored. It starts sampling frames for the ghost
    /// replay, restarts the flight duration, reports the start event and positions the highscore
    /// balloons.
    /// </summary>
    public void OnMessageLevelLemmingLaunched()
    {
        if(!IsLemmingLaunched)
        {
            IsLemmingLaunched = true;
            
            GameCharacter.TimeMachine.ForetimeStorage.StartSampling();
            
            LastFlightDuration = 0;
            
            GameController.Instance.GameStatsController.ReportEvent(new LemmingFlightStartedEvent());
            
            GameCharacter.AirControl.OnMessageLemmingFlightStarted();
            
            AudioController.Play("level_ambient_2");

            GameController.Instance.LevelController.HighscoreBalloonManager.PositionBalloons();
        }
    }
    
    /// <summary>
    /// Runs once per run because of the IsLevelFinished guard. Clearing IsLemmingLaunched first
    /// stops Update's flight bookkeeping. An aborted run only freezes the character by making its
    /// rigidbody kinematic, while a regular finish records stats and changes state before
    /// IsLevelFinished is set.
    /// </summary>
    public void OnMessageLevelFinished(bool isDead, bool isAborted, bool preserveConsumables)
    {
        if(!IsLevelFinished)
        {

            AudioController.Stop("level_ambient_2");
            AudioController.Stop("level_gas_idle");
            AudioController.Stop("level_gas_pressed");
            
            StopCoroutine("UpdateEndlessTerrain");
            StopCoroutine(parallaxBackgroundCoroutineName);
            ItemGenerator.GenerateItemsStop();
            IsLemmingLaunched = false;

            if(!isAborted)
            {
                OnMessageLevelFinishedRegularly(isDead);
            }
            else
            {
                GameCharacter.RBody.isKinematic = true;
            }
            
            IsLevelFinished = true;

            if(!preserveConsumables)
            {
                // the changes made during a run are supposed to be unlimited
                // when not using the ingame toy box, the default behavior is to disable all effects in the next level
                CurrentForwardBoostDistance = 0;
                ShieldActiveTimeLeft = 0;
                IsCoinMagnetPowerupEnabled = false;
            }
        }       
    }
    
    /// <summary>
    /// Switches to the menu camera, fades, and shows the menu items while hiding the level assets.
    /// </summary>
    public void SwitchToMenu()
    {
        LevelCameraController.SetCurrentCamera(LevelCameraIds.CamMenu.ToString());
        FadeInOutCS.FadeOut();
        SetEnvironment(EnvironmentState.Menu);
    }
    
    /// <summary>
    /// Reports the highest altitude, reads the flown distance and adds it to the total and to the
    /// experience counter. It grants at most one level per flight. For example, if 1000 meters are
    /// needed and the counter reaches 1030, the level goes up by one and the counter resets to 0,
    /// dropping the extra 30.
    /// </summary>
    private void OnMessageLevelFinishedRegularly(bool isDead)
    {
        GameController gameController = GameController.Instance;

        gameController.GameStatsController.ReportEvent(new LemmingAltitudeHeightEvent(HighestAltitudeDuringFlight));
        
        if(GameCharacter != null)
        {
            LastFlightDistance = GameCharacter.GetMetersToBarrel();
            LastFlightDistanceFloat = GameCharacter.GetMetersToBarrelFloat();
            gameController.GameStatsController.ReportEvent(new LemmingFlightEndedEvent(isDead, LastFlightDistance, NumCoinsCollectedInLevel));
            
            // add distance to hightscore
            gameController.TotalFlightMeters += LastFlightDistanceFloat;
            
            // add distance to PlayerLevel xp
            gameController.CurrentPlayerLevelFlightMeters += LastFlightDistanceFloat;
            float needsForLevelUp = gameController.GetPlayerLevelUpDistance(gameController.PlayerLevel);
            if(GameController.Instance.CurrentPlayerLevelFlightMeters >= needsForLevelUp)
            {
                gameController.PlayerLevel++;
                gameController.CurrentPlayerLevelFlightMeters = 0;
                gameController.GameStatsController.ReportEvent(new PlayerLevelUpEvent(gameController.PlayerLevel));
            }
        }
        else
        {
            log.Error(Logger.User.Fendario, "GameCharacter == null");
        }

        // Missions are applied and saved before the switch to the submit-data state.
        gameController.MissionsController.ApplyAchievedMissionsToDisplay();
        gameController.MissionsController.SaveMissionsToDisk();
        
        LevelFsmSystem.ChangeState("LevelStateSubmitData", null);
    }
    
    // callback for when terrain is changed
    // this part re-applies settings set as configuration in the Editor as these get overridden during runtime (?)
    public void OnMessageTerrainRegenerated(List<GameObject> terrainObjects)
    {
        // The list of terrain objects is ignored; the flags are reapplied through name lookups
        // across the whole scene.
        ApplyDebugRenderState();
    }
    
    /// <summary>
    /// Applies the foliage and background flags to objects found by name. It needs /parallax_root
    /// to exist, and it includes inactive renderers under it.
    /// </summary>
    private void ApplyDebugRenderState()
    {
        for(int i = 0; i < 8; i++)
        {
            // With i from 0 to 7, the names run from "terrain_foliage_001" to
            // "terrain_foliage_008".
            string lookupObjectName = "terrain_foliage_00" + (i + 1);
            GameObject foliageObj = GameObject.Find(lookupObjectName);
            if(foliageObj != null)
            {
                foliageObj.renderer.enabled = debugEnableFoliage;
                foliageObj.renderer.castShadows = debugEnableFoliageShadow;
            }
        }

        GameObject backgroundRoot = GameObject.Find("/parallax_root");
        foreach(Renderer backgroundRenderer in backgroundRoot.GetComponentsInChildren<Renderer>(true))
        {
            backgroundRenderer.enabled = debugEnableBackground;
        }
    }

    /// <summary>
    /// Turns the sampled flight frames into text. Each frame contributes position x y z, rotation w
    /// x y z and absolute time, all space-separated.
    /// </summary>
    public void StoreGhostReplayAsLatest()
    {
        GhostReplay ghostReplay = new GhostReplay(GameCharacter.TimeMachine.ForetimeStorage.Samples);
        log.InfoJG(ghostReplay.ToString());

        LastFlightGhostDataNrGhostFrames = ghostReplay.GhostReplayFrames.Count;

        // The initial capacity is a size estimate of 5 characters for each of the 8 values per
        // frame.
        System.Text.StringBuilder ghostData = new System.Text.StringBuilder(LastFlightGhostDataNrGhostFrames * 8 * 5);
        // Invariant culture keeps the decimal separator a dot regardless of the device locale.
        ghostReplay.GhostReplayFrames.ForEach(sample => ghostData.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6} {7} ", sample.pX, sample.pY, sample.pZ, sample.rW, sample.rX, sample.rY, sample.rZ, sample.tAbs));
        // Only the trailing separator is removed, so the result holds exactly 8 numbers per frame.
        LastFlightGhostData = ghostData.ToString().TrimEnd(new char[]{' '});
    }
    
    public void OnMessageCoinCollected(int amount, GameObject coinGO)
    {
        NumCoinsCollectedInLevel += amount;
        
        // one would expect to destroy the coin's GO here
        // later, this will conflict with the coin magnet
        MeshRenderer coinsRenderer = coinGO.GetComponentInChildren<MeshRenderer>();
        coinsRenderer.enabled = false;

        AudioController.Play("level_picked_up_coin");
    }
    
    /// <summary>
    /// Searches the children of the level UI camera; Start uses it to give every state its panels.
    /// </summary>
    public static T GetPanelDeclaration<T>() where T : AbstractPanelDeclarations
	{
        return SceneHierarchyTools.GetComponentInChildren<T>(SceneHierarchy.pathUiCameraLevel);
    }

    /// <summary>
    /// Loops until OnMessageLevelFinished stops it by name; the wait is re-read on each pass, so a
    /// boost speeds up terrain updates.
    /// </summary>
    private IEnumerator UpdateEndlessTerrain()
    {
        while(true)
        {
            EndlessTerrain.UpdateTerrain();
            yield return new WaitForSeconds(EndlessTerrainUpdateIntervalSeconds);
        }
    }

    /// <summary>
    /// Repositions the parallax layers every 0.2 seconds until stopped by name; LateUpdate moves
    /// them every frame.
    /// </summary>
    private IEnumerator UpdateParallaxRepositioning()
    {
        while(true)
        {
            ParallaxBackground.UpdateReposition();
            yield return new WaitForSeconds(parallaxRepositionUpdateIntervalSeconds);
        }
    }
    
    /// <summary>
    /// Called by hazards such as PoisonCloud when the character is hit while shielded.
    /// </summary>
    public void DisableShield()
    {
        // don't remove shield while forward boost is active - just display it for visual indication/effect
        if(!IsForwardBoostActive)
        {
            ShieldActiveTimeLeft = 0;
        }
    }
    
    /// <summary>
    /// Menu items are shown only for Menu, and level assets only for Level.
    /// </summary>
    public void SetEnvironment(EnvironmentState environmentState)
    {
        GameController gameController = GameController.Instance;
        gameController.MainMenuController.EnableStateSpecificItems(environmentState == EnvironmentState.Menu);
        LevelAssetsController.EnableAssets(environmentState == EnvironmentState.Level);
    }

    public Camera GetLevelCamera()
    {
        return LevelCameraController.GetCamera(LevelCameraIds.CamLevel.ToString());
    }
    
    /// <summary>
    /// Only floor-bounce events are forwarded to the character; all other event types are ignored.
    /// </summary>
    private void OnGameEventReported(AbstractGameEvent gameEvent)
    {
        if(gameEvent.GameEventType == GameEventType.BounceFloor)
        {
            GameCharacter.OnLemmingBounceOnTerrain();
        }
    }

    #region environment debug interface
    /// <summary>
    /// Read by ApplyDebugRenderState; all default to true, so foliage, its shadows and the
    /// background are rendered.
    /// </summary>
    private bool debugEnableFoliage = true;
    
    private bool debugEnableBackground = true;
    
    private bool debugEnableFoliageShadow = true;

    private bool debugMenuEnabled;
    #endregion
}
