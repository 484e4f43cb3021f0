#region using

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// Abstract base class for all missions. A concrete implementation needs to implement all the methods.
/// </summary>
public abstract class AbstractMission
{

	protected static readonly Logger log = new Logger(typeof(AbstractMission));
	
	#region abstract methods / methods to be implemented by subclasses

	/// <summary>
	/// Called by the MissionsController for every new GameEvent in the same frame
	/// it is called in.
	/// 
	/// The task of this method is to check the mission criteria of the concrete
	/// mission class. If they have been met, it MUST call MissionAchieved().
	/// </summary>
	/// <param name="gameEvent">The GameEvent to check against.</param>
	public abstract void OnNewGameEvent(AbstractGameEvent gameEvent);
	
	/// <summary>
	/// Creates a new mission of the same type but different difficulty level.
	/// This allows concrete mission classes to implement different types of mission
	/// goals for ascending difficulty.
	/// </summary>
	/// <returns>a new mission object with same or different properties then the original</returns>
	public abstract AbstractMission CreateMissionForDifficulty();
	protected abstract void OnInitializeFromJsonHashtable(System.Collections.Hashtable jsonHashtable);
	protected abstract AbstractMission GetClonedMissionInternal();
	public abstract string GetLocalizedDescription();
	#endregion

	
	#region properties
	
	protected MissionsController MissionsController { get; set; }	
	public bool IsAchieved { get; set; }	
	public int DifficultyLevel { get; set; }	
	/// <summary>
	/// The setter is empty, so anything assigned, for example from saved data, is dropped and the
	/// runtime type name is always returned.
	/// </summary>
	public string TypeId { get { return GetType().ToString(); } set{} }

	#endregion

	
	#region public methods

	/// <summary>
	/// Set a reference to the mission controller which will be used in MissionAchieved().
	/// </summary>
	/// <param name="missionsController">a reference to the mission controller</param>
	public void SetMissionController(MissionsController missionsController)
	{
		MissionsController = missionsController;
	}
	
	#endregion
	
	#region protected methods
	
	/// <summary>
	/// Subclasses MUST call this method for achieved regular missions.
	/// </summary>
	protected void MissionAchieved()
	{
		// Set before notifying the controller, so the controller already sees IsAchieved as true
		// when it handles this mission.
		IsAchieved = true;

		// Without a controller the flag is still set, but nothing else learns about the
		// achievement.
		if(MissionsController != null)
		{
			MissionsController.MissionAchieved(this);
		}
		else
		{
			log.Error(Logger.User.Fendario, "MissionsController == null. Cannot properly handle achieved missions. Make sure " +
					"SetMissionController() is called after the creation of this object.");
		}
	}
	
	#endregion	
	
	#region public methods
	
	public void InitializeFromJsonHashtable(System.Collections.Hashtable jsonHashtable)
	{
		// Base fields are read before the subclass hook, so the hook can rely on DifficultyLevel
		// and MinimumPlayerLevel already being loaded.
		DifficultyLevel = JSONTools.GetInt(jsonHashtable, "DifficultyLevel");
		IsAchieved = JSONTools.GetObject<bool>(jsonHashtable, "IsAchieved");
		MinimumPlayerLevel = JSONTools.GetInt(jsonHashtable, "MinimumPlayerLevel");
		
		OnInitializeFromJsonHashtable(jsonHashtable);
	}
	/// <summary>
	/// The subclass copies its own fields, and the shared base state and controller reference are
	/// copied here. The clone therefore reports achievements to the same controller.
	/// </summary>
	public AbstractMission GetClonedMission()
	{
		AbstractMission mission = GetClonedMissionInternal();
		mission.DifficultyLevel = DifficultyLevel;
		mission.IsAchieved = IsAchieved;
		mission.MinimumPlayerLevel = MinimumPlayerLevel;
		mission.MissionsController = MissionsController;
		
		return mission;
	}
	
	public int MinimumPlayerLevel { get; set; }
	#endregion

	
	#region protected methods
	
	/// <summary>
	/// The player level gate is checked first. Subclasses add extra conditions only through
	/// OnIsApplicable.
	/// </summary>
	public bool IsApplicable()
	{
		if(GameController.Instance.PlayerLevel < MinimumPlayerLevel)
		{
			return false;
		}
		return OnIsApplicable();
	}

	protected virtual bool OnIsApplicable()
	{
		return true;
	}

	#endregion
	
}
