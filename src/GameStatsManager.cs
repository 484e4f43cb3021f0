/*
 * Collects gameplay statistics as timestamped events, keeps them in a binary file between sessions
 * and uploads them in batches through a web service. A lazily created singleton subscribes to the
 * game's event stream. It turns flight, item-hit, purchase, reward and mission events into named
 * entries, summing item hits per item during a flight. While an upload is running, new events go
 * to TemporaryEvents. The response either replaces the uploaded events with those or, after an
 * error, appends them back. Play time is the stored total plus seconds since startup, minus pauses
 * reported by the Ouya SDK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// One stat entry: the play time when it was recorded, an action name, and a value that AddEvent
/// sets to -1 unless one is given.
/// </summary>
[Serializable]
public class GameStatsEvent
{
    public int PlayTimeSeconds { get; set; }

    public string Action { get; set; }

    public int Value { get; set; } // optional value
}

public class GameStatsManager : MonoBehaviour, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, IWebserviceResponseHandler<WSResponseGameStatsUpload>
{
    /// <summary>
    /// An upload starts once TotalEventCount exceeds this, at the 51st event since launch or since
    /// the last successful upload.
    /// </summary>
    private const int uploadEventCountThreshold = 50;

    private static readonly Logger log = new Logger(typeof(GameStatsManager));
	private const string savePath = "/stats.save";
	private static GameStatsManager instance = null;

    private List<GameStatsEvent> events = new List<GameStatsEvent>();
    private List<GameStatsEvent> temporaryEvents = new List<GameStatsEvent>();
    /// <summary>
    /// Play seconds from earlier sessions, read from EncryptedPlayerPrefs and lowered by each pause
    /// during this session.
    /// </summary>
    private int playTimeSecondsStored;
	private Dictionary<GameItems, int> summedHitEvents = new Dictionary<GameItems, int>();

    // The path which points to the file on disk
    public string StatsFilePath
    {
        get
        {
            return Application.persistentDataPath + savePath;
        }
    }

	/// <summary>
	/// AddComponent runs Awake at once, so the saved events are already loaded when the first
	/// access returns. The object survives scene loads.
	/// </summary>
	public static GameStatsManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject();
				go.name = "game_stats_manager";
                DontDestroyOnLoad(go);
				instance = go.AddComponent<GameStatsManager>();
			}

			return instance;
		}
	}

    private bool IsUploading { get; set; }
	
    public List<GameStatsEvent> Events
    {
        get
        {
            return events;
        }
        set
        {
            events = value;
        }
    }

    public List<GameStatsEvent> TemporaryEvents
    {
        get
        {
            return temporaryEvents;
        }
        set
        {
            temporaryEvents = value;
        }
    }

    public int PlayTimeSeconds
    {
        get
        {
            // For example, a stored 3600 and 125.7 seconds since startup give 3725.
            return playTimeSecondsStored + Mathf.FloorToInt(Time.realtimeSinceStartup);
        }
    }

    public float RealtimeSinceStartupPaused { get; set; }

    /// <summary>
    /// Not saved to disk, so it starts at zero on each launch.
    /// </summary>
    private int TotalEventCount { get; set; }

    public void Awake()
    {
        LoadFromDisk();
    }

    public void Start()
    {
        // Subscribing happens in Start, so events reported before this object's first frame are
        // not recorded.
        GameController.Instance.GameStatsController.OnGameEventReported += OnNewGameEvent;

        OuyaSDK.registerPauseListener(this);
        OuyaSDK.registerResumeListener(this);
    }

    private void OnNewGameEvent(AbstractGameEvent gameEvent)
    {
        switch(gameEvent.GameEventType)
        {
            case GameEventType.FlightStarted:
                AddEvent("RunStart");
                break;
            case GameEventType.FlightEnded:

				// Each item's hit total for the flight becomes one event, then the totals reset.
				// Three hits on one item give a single event with value 3.
				foreach(GameItems key in summedHitEvents.Keys)
					AddEvent(string.Format("Run.ItemHit.{0}", key), summedHitEvents[key]);
				summedHitEvents.Clear();


				// Flight-end events of another type still flush the hit totals but add no RunEnd
				// event.
				LemmingFlightEndedEvent flightEndedEvent = gameEvent as LemmingFlightEndedEvent;

                if(flightEndedEvent != null)
                {
                    LemmingBaseBehavior character = GameController.Instance.LevelController.GameCharacter;

					if(flightEndedEvent.IsDead)
					{
                        // Fuel is multiplied by 100 and floored, so 0.456 becomes 45.
                        AddEvent("RunEnd.Dead", Mathf.FloorToInt(100f * character.LemmingFuel));
					}
					else
					{
                        AddEvent("RunEnd.NoFuel", Mathf.FloorToInt(100f * character.LemmingFuel));
					}
                }

                break;

			case GameEventType.ItemHit:
				GameItemHitEvent hitEvent = gameEvent as GameItemHitEvent;

				if(hitEvent != null)
				{
					if(!summedHitEvents.ContainsKey(hitEvent.GameItem))
						summedHitEvents[hitEvent.GameItem] = 0;

					++summedHitEvents[hitEvent.GameItem];
				}

				break;

            case GameEventType.ToyBoxItemPurchased:
                ToyBoxItemPurchasedEvent itemPurchasedEvent = gameEvent as ToyBoxItemPurchasedEvent;
                if(itemPurchasedEvent != null)
                {
                    AddEvent(string.Format("ToyBox.Item.Purchased.{0}", itemPurchasedEvent.ItemIdentifier), itemPurchasedEvent.Costs);
                }
                break;
            case GameEventType.RewardBoxCoins:
                RewardBoxEventCoins boxCoins = gameEvent as RewardBoxEventCoins;
                if(boxCoins != null)
                {
                    AddEvent("RewardBox.Coins", boxCoins.Amount);
                }
                break;
            case GameEventType.RewardBoxConsumable:
                RewardBoxEventConsumable boxConsumable = gameEvent as RewardBoxEventConsumable;
                if(boxConsumable != null)
                {
                    AddEvent(string.Format("RewardBox.Consumable.{0}", boxConsumable.ConsumableIdentifier), boxConsumable.Amount);
                }
                break;
            case GameEventType.MissionAchieved:
                MissionAchievedEvent missionAchievedEvent = gameEvent as MissionAchievedEvent;
                if (missionAchievedEvent != null)
                {
                    AddEvent(string.Format("Mission.Achieved.{0}", missionAchievedEvent.Mission.TypeId), 1);
                }
                break;
            default:
                break;
        }
    }

    public void OnApplicationQuit()
    {
        // The quit event is added before saving, so it is written along with the rest.
        AddEvent("GameQuit", -1);
        SaveToDisk();

        OuyaSDK.unregisterPauseListener(this);
        OuyaSDK.unregisterResumeListener(this);
    }

    public void OuyaOnPause()
    {
        PauseGame(true);
    }

    public void OuyaOnResume()
    {
        PauseGame(false);
    }

    private void PauseGame(bool isPaused)
    {
        if (isPaused)
        {
            // Records the real time at pause. On resume, the difference gives the pause length.
            RealtimeSinceStartupPaused = Time.realtimeSinceStartup;
        }
        else
        {
            // For example, paused at 100.4 s and resumed at 160.9 s gives 60.5, which is floored
            // to 60 and subtracted.
            float pauseDuration = Time.realtimeSinceStartup - RealtimeSinceStartupPaused;
            log.Debug(Logger.User.Welvetro, "Game was paused for " + pauseDuration + " seconds");

            // Reduce play time counter by pause duration, because the method Mathf.FloorToInt(Time.realtimeSinceStartup) would not respect it otherwise
            playTimeSecondsStored -= Mathf.FloorToInt(pauseDuration);
        }

        // Logged on both pause (value 1) and resume (value 0).
        AddEvent("GamePaused", isPaused ? 1 : 0);
    }

    // Load the game statistic's events from the file on disk
    private void LoadFromDisk()
    {
        // load play time
        playTimeSecondsStored = EncryptedPlayerPrefs.GetInt("GameStats.PlayTime", 0);

        // Any read failure is swallowed. Events is assigned only after the whole file has been
        // read, so a partial read leaves the list unchanged.
        try
        {
            // Check if the file exists
            if (File.Exists(StatsFilePath))
            {
                // Create a file to read from.
                using (Stream stream = File.Open(StatsFilePath, FileMode.Open))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // read binary file
                    int count = reader.ReadInt32();
                    List<GameStatsEvent> loadedEvents = new List<GameStatsEvent>();

                    // File layout: an Int32 count, then for each event an Int32 play time, a
                    // length-prefixed action string and an Int32 value. SaveToDisk writes the same
                    // layout.
                    for (int i = 0; i < count; i++)
                    {
                        GameStatsEvent gameEvent = new GameStatsEvent();
                        gameEvent.PlayTimeSeconds = reader.ReadInt32();
                        gameEvent.Action = reader.ReadString();
                        gameEvent.Value = reader.ReadInt32();
                        loadedEvents.Add(gameEvent);
                    }

                    Events = loadedEvents;
                }
            }
        }
        catch (Exception)
        {
            
        }
    }

    // Save Data to disk
    void SaveToDisk()
    {
        // save play time
        EncryptedPlayerPrefs.SetInt("GameStats.PlayTime", PlayTimeSeconds);

        // FileMode.Create replaces any older file with the current lists. Write errors are
        // swallowed.
        try
        {
            // Create a file to write to.
            using (Stream stream = File.Open(StatsFilePath, FileMode.Create))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The events added during a running upload are written too, so a quit does not
                // lose them.
                writer.Write(Events.Count + TemporaryEvents.Count);

                foreach (GameStatsEvent gameEvent in Events.Concat(TemporaryEvents))
                {
                    writer.Write(gameEvent.PlayTimeSeconds);
                    // A null action is written as an empty string, since BinaryWriter throws on a
                    // null string.
                    writer.Write(gameEvent.Action ?? string.Empty);
                    writer.Write(gameEvent.Value);
                }
            }           
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Does nothing while an upload is running. Even a forced call sends nothing when Events is
    /// empty, because Upload returns early.
    /// </summary>
    public void UploadStats(bool uploadImmediately = false)
    {
        if(!IsUploading)
        {
            if(uploadImmediately || TotalEventCount > uploadEventCountThreshold)
            {
                Upload();
            }
        }
    }

    private void Upload()
    {
        // Returning here leaves IsUploading false, so a later call can try again.
        if(GameController.Instance == null || Events.Count == 0)
        {
            return;
        }
        
        log.Debug(Logger.User.Welvetro, "Uploading stats");

        // Set before sending, so every AddEvent goes to TemporaryEvents until a response or error
        // clears it, and the list handed to the request is not added to.
        IsUploading = true;

        string deviceId = DeviceHelpers.DeviceId;
        string playerName = GameController.Instance.PlayerName;

        // send statistics webservice call
        Webservices.Instance.SendRequest<WSResponseGameStatsUpload>(new WSRequestGameStatsUpload(deviceId, playerName, Events, DraroviaGlobals.ClientVersion), this);
    }

    /// <summary>
    /// Events is replaced by the events that arrived during the upload, once it has succeeded.
    /// </summary>
    private void MoveTemporary()
    {
        Events.Clear();
        Events.AddRange(TemporaryEvents);
        TemporaryEvents.Clear();
    }

    public void AddEvent(string name, int value = -1)
    {
        // Counted for every event, including those added during an upload.
        TotalEventCount++;

        GameStatsEvent gameEvent = new GameStatsEvent();
        gameEvent.Action = name;
        gameEvent.Value = value;
        gameEvent.PlayTimeSeconds = PlayTimeSeconds;

        if (IsUploading)
        {
            // Add event temporarily because we cannot add events to the final list while the upload is running
            TemporaryEvents.Add(gameEvent);
        }
        else
        {
            // Add event directly
            Events.Add(gameEvent);
        }
    }

    #region Webservice implementation

    public void OnWebserviceResponse(WSResponseGameStatsUpload validResponse)
    {
        // Reset here, so events that arrived during the upload stay queued but do not count toward
        // the next threshold.
        TotalEventCount = 0;
        MoveTemporary();
        IsUploading = false;
    }

    public void OnWebserviceError(WSResponseGameStatsUpload errorResponse)
    {
        // The events that failed to upload stay, so the next upload sends them again.
        Events.AddRange(TemporaryEvents);
        // The temporary events are appended after the failed batch, which keeps them in time
        // order.
        TemporaryEvents.Clear();
        IsUploading = false;
    }

    #endregion

}
