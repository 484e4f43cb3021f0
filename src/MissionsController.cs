using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Keeps the three active missions and the mission stars: hands game events to open missions, counts
// a star per achieved mission, replaces achieved missions and saves everything to the player prefs.
public class MissionsController
{
	protected static readonly Logger log = new Logger(typeof(MissionsController));

	private const int numActiveMissions = 3;
	private const int numStarsPerRow = 5;
	private const string missionsKey = "Missions.Current";
	private const string starsKey = "Missions.NumStars";
	private const string starsDisplayKey = "Missions.NumStarsDisplay";

	public List<AbstractMission> CurrentActiveMissions { get; private set; }

	// Stars achieved, counted at once; a full row is five.
	public int NumMissionStars { get; private set; }

	// Stars as shown on the finished screen, taken over at the end of a regular flight.
	public int NumMissionStarsDisplay { get; private set; }

	public MissionsController()
	{
		NumMissionStars = EncryptedPlayerPrefs.GetInt(starsKey, 0);
		NumMissionStarsDisplay = EncryptedPlayerPrefs.GetInt(starsDisplayKey, 0);
		CurrentActiveMissions = LoadMissionsFromDisk();
		GameController.Instance.GameStatsController.OnGameEventReported += OnGameEventReported;
	}

	// Fills free slots and replaces achieved missions in place; open missions are kept.
	public void GenerateCurrentMissions()
	{
		for (int i = 0; i < numActiveMissions; i++)
		{
			if (i >= CurrentActiveMissions.Count)
			{
				CurrentActiveMissions.Add(CreateRandomMission());
			}
			else if (CurrentActiveMissions[i].IsAchieved)
			{
				CurrentActiveMissions[i] = CreateRandomMission();
			}
		}
		SaveMissionsToDisk();
	}

	public int GetNumAchievedMissions()
	{
		return CurrentActiveMissions.FindAll(mission => mission.IsAchieved).Count;
	}

	public void MissionAchieved(AbstractMission mission)
	{
		log.Info(Logger.User.Fendario, "Mission achieved: " + mission.TypeId);
		NumMissionStars++;
		EncryptedPlayerPrefs.SetInt(starsKey, NumMissionStars);
		GameController.Instance.GameStatsController.ReportEvent(new MissionAchievedEvent(mission));
	}

	public void SkipMission(int missionNr)
	{
		if (missionNr >= 0 && missionNr < CurrentActiveMissions.Count && !CurrentActiveMissions[missionNr].IsAchieved)
		{
			AbstractMission mission = CurrentActiveMissions[missionNr];
			mission.IsAchieved = true;
			MissionAchieved(mission);
			SaveMissionsToDisk();
		}
	}

	public void ApplyAchievedMissionsToDisplay()
	{
		NumMissionStarsDisplay = NumMissionStars;
		EncryptedPlayerPrefs.SetInt(starsDisplayKey, NumMissionStarsDisplay);
	}

	// A full row is cleared; the stars beyond it are kept.
	public void ResetStarsIfAchieved()
	{
		if (NumMissionStars >= numStarsPerRow)
		{
			NumMissionStars -= numStarsPerRow;
			NumMissionStarsDisplay = Mathf.Max(0, NumMissionStarsDisplay - numStarsPerRow);
			EncryptedPlayerPrefs.SetInt(starsKey, NumMissionStars);
			EncryptedPlayerPrefs.SetInt(starsDisplayKey, NumMissionStarsDisplay);
		}
	}

	public void SaveMissionsToDisk()
	{
		StringBuilder json = new StringBuilder();
		new JsonFx.Json.JsonWriter(json).Write(CurrentActiveMissions);
		PlayerPrefs.SetString(missionsKey, json.ToString());
		EncryptedPlayerPrefs.SetInt(starsKey, NumMissionStars);
		EncryptedPlayerPrefs.SetInt(starsDisplayKey, NumMissionStarsDisplay);
	}

	private List<AbstractMission> LoadMissionsFromDisk()
	{
		List<AbstractMission> missions = new List<AbstractMission>();
		ArrayList list = MiniJSON.jsonDecode(PlayerPrefs.GetString(missionsKey, "[]")) as ArrayList;
		if (list == null)
		{
			return missions;
		}
		foreach (object entry in list)
		{
			Hashtable jsonHashtable = entry as Hashtable;
			AbstractMission mission = jsonHashtable != null ? CreateMissionOfType(JSONTools.GetString(jsonHashtable, "TypeId")) : null;
			if (mission == null)
			{
				log.Error(Logger.User.Fendario, "Unknown saved mission, dropped.");
				continue;
			}
			mission.InitializeFromJsonHashtable(jsonHashtable);
			mission.SetMissionController(this);
			missions.Add(mission);
		}
		return missions;
	}

	// The arguments of the two constructors with parameters are overwritten by the saved values.
	private static AbstractMission CreateMissionOfType(string typeId)
	{
		if (typeId == typeof(GameUseConsumableMission).ToString())
		{
			return new GameUseConsumableMission(string.Empty, 2);
		}
		if (typeId == typeof(LevelHitGameItemMission).ToString())
		{
			return new LevelHitGameItemMission(GameItems.Invalid, false, 0, 0, 0);
		}
		Type type = string.IsNullOrEmpty(typeId) ? null : Type.GetType(typeId);
		return type != null && typeof(AbstractMission).IsAssignableFrom(type) ? Activator.CreateInstance(type) as AbstractMission : null;
	}

	// One prototype per mission kind; the goals follow from the difficulty.
	private List<AbstractMission> CreatePrototypes()
	{
		List<AbstractMission> prototypes = new List<AbstractMission>
		{
			new LevelAltitudeMission(),
			new LevelDeathDistanceMission(),
			new LevelDistanceSurvivedMission(),
			new LevelHitJetpacksMission(),
			new LevelLemmingSurviveMission(),
			new LevelNumBouncesMission(),
			new LevelNumCoinsMission(),
			new LevelHitGameItemMission(GameItems.JumpPad, false, 3, 1, 1),
			new LevelHitGameItemMission(GameItems.Balloon, false, 2, 1, 1),
			new LevelHitGameItemMission(GameItems.CoinCrate, true, 5, 2, 2)
		};
		foreach (AbstractToyBoxItemConsumable consumable in GameController.Instance.ToyBoxManager.GetAllItemsForCategory<AbstractToyBoxItemConsumable>(ToyBoxCategory.Consumables))
		{
			if (consumable != null)
			{
				prototypes.Add(new GameUseConsumableMission(consumable.identifier, 4));
			}
		}
		return prototypes;
	}

	// Difficulty grows with the player level (level 1 gives 0); a kind already open is not picked
	// twice.
	private AbstractMission CreateRandomMission()
	{
		List<AbstractMission> prototypes = CreatePrototypes();
		List<AbstractMission> candidates = prototypes.FindAll(prototype => prototype.IsApplicable()
			&& !CurrentActiveMissions.Exists(active => !active.IsAchieved && active.GetType() == prototype.GetType()));
		if (candidates.Count == 0)
		{
			candidates = prototypes;
		}
		AbstractMission chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
		chosen.SetMissionController(this);
		chosen.DifficultyLevel = Mathf.Max(0, GameController.Instance.PlayerLevel - 1);
		return chosen.CreateMissionForDifficulty();
	}

	// Only open missions see events, so an achieved one cannot fire again; a copy of the list is
	// used because an achievement reports a new event through the same path.
	private void OnGameEventReported(AbstractGameEvent gameEvent)
	{
		foreach (AbstractMission mission in CurrentActiveMissions.ToArray())
		{
			if (!mission.IsAchieved)
			{
				mission.OnNewGameEvent(gameEvent);
			}
		}
	}
}
