/*
 * Runs the level's launch phase as a state. On entry it logs the load time, applies a random mood,
 * creates missions when none exist, resets achieved stars and, when ghosts are enabled, asks the
 * web service for ghost replays for the current terrain seed. The reply can arrive while this
 * state is still active or after it has been left. GhostDownloaded carries the result across, and
 * ghost playback starts either in OnLeave or in the response handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelStateLaunch : AbstractFSMState, IWebserviceResponseHandler<WSResponseScoresGetGhost>
{
    public LevelStateLaunch(string stateName, AbstractFSMStateController stateController, params AbstractPanelDeclarations[] panelDeclarations)
		: base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations), stateController)
    {
    }

    private LevelStateLaunchController LevelStateLaunchController
	{
		get;
		set;
	}

    private float DebugTimeAtStateEnter { get; set; }
    private bool GhostDownloaded { get; set; }

    protected override void OnInitialize() 
    {
        // Cast once at initialization; it is null if the controller given to the constructor is of
        // another type.
        LevelStateLaunchController = StateController as LevelStateLaunchController;
    }

    protected override void OnEnter(object onEnterParams) 
    {
        DebugTimeAtStateEnter = Time.realtimeSinceStartup;
        log.InfoJG("loadingtime = " + (DebugTimeAtStateEnter - GameController.Instance.DebugTimeAtLevelLoadStart));

		LevelController levelController = GameController.Instance.LevelController;
		levelController.MoodSettingManager.ApplyRandomMood();

		MissionsController missionsController = GameController.Instance.MissionsController;
		// Missions are generated only when there are none, so missions already active are kept
		// across launches.
		if (missionsController.CurrentActiveMissions == null || missionsController.CurrentActiveMissions.Count == 0)
		{
			missionsController.GenerateCurrentMissions();
		}
		missionsController.ResetStarsIfAchieved();

        // Reset on each entry, so a ghost is played only if a new reply arrives during this run.
        GhostDownloaded = false;
        if (Options.IsGhostEnabled)
        {
            int seed = GameController.Instance.LevelController.EndlessTerrain.CurrentSeed;
            Webservices.Instance.SendRequest<WSResponseScoresGetGhost>(new WSRequestScoresGetGhost(DeviceHelpers.DeviceId, GameController.Instance.PlayerName, seed, GameController.Instance.SocialManager.FriendIds), this);
        }

        // Clearing the debug start name stops LevelStateMenuMain from jumping straight back into
        // this state the next time it is entered.
        if (!string.IsNullOrEmpty(DraroviaGlobals.debugStartLevelName))
        {
            DraroviaGlobals.debugStartLevelName = string.Empty;
        }
    }

    protected override void OnUpdate() 
    {
    }

    protected override void OnGUI() 
    {
        
    }

    protected override void OnLeave() 
    {
        GameController.Instance.LevelController.GameCharacter.RocketController.EnableRocketStream(true);

        // Covers replies that arrived while this state was still active.
        if (GhostDownloaded)
        {
            GameController.Instance.LevelController.GhostPlayer.Play();
        }
    }

    public void OnWebserviceResponse(WSResponseScoresGetGhost validResponse)
    {
        if (validResponse.GhostsReplays != null && validResponse.GhostsReplays.Count > 0)
        {
            GameController.Instance.LevelController.GhostPlayer.SetGhostReplays(validResponse.GhostsReplays);
            GhostDownloaded = true;

            // If the state has already been left and flight is running, OnLeave passed before the
            // flag was set, so playback starts here. A reply that lands in any other later state
            // is stored but not played.
            if (!IsCurrentlyInState && GameController.Instance.LevelController.LevelFsmSystem.CurrentStateName == "LevelStateFlight")
            {
                GameController.Instance.LevelController.GhostPlayer.Play();
            }
        }
        else
        {
            log.Error( Logger.User.Juergen, "validResponse.GhostsReplays == null || validResponse.GhostsReplays.Count == 0"  );
        }

    }

    public void OnWebserviceError(WSResponseScoresGetGhost errorResponse)
    {
    }
}
