/*
 * Submits the results of a finished run in one pass on entry, then moves straight on to
 * LevelStateWaitForMissionAchievedWidget. It sends a ghost only for a new best distance on the
 * current seed, always sends the run record, credits the collected coins, uploads stats and
 * reports the score. Web service replies arrive later and are only logged.
 */
using UnityEngine;

public class LevelStateSubmitData : AbstractFSMState, IWebserviceResponseHandler<WSResponseScoresSubmitRun>, IWebserviceResponseHandler<WSResponseScoresSubmitGhost>
{
    public LevelStateSubmitData(string stateName)
        : base(stateName)
    {
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnEnter(object onEnterParams)
    {
        LevelController levelController = GameController.Instance.LevelController;

        string playerName = GameController.Instance.PlayerName;
        int playerLevel = GameController.Instance.PlayerLevel;

        int currentSeed = GameController.Instance.LevelController.EndlessTerrain.CurrentSeed;
		float previousLongestFlight = GameController.Instance.GetPreviousLongestFlight(currentSeed);

        // A character that is dead at this point is reported as a suicide run.
        bool isSuicide = GameController.Instance.LevelController.GameCharacter.IsDead;

        // Strictly greater: with a stored best of 120.5, a flight of 130 stores 130 and sends the
        // ghost, while a flight of exactly 120.5 sends nothing.
        if (levelController.LastFlightDistanceFloat > previousLongestFlight)
        {
			// The new best is stored before the request, so a failed ghost upload does not bring
			// back the old value.
			GameController.Instance.SetPreviousLongestFlight(currentSeed, levelController.LastFlightDistanceFloat);
            Webservices.Instance.SendRequest<WSResponseScoresSubmitGhost>(new WSRequestScoresSubmitGhost(playerName, levelController.LastFlightDistanceFloat, levelController.LastFlightGhostDataNrGhostFrames, levelController.LastFlightGhostData, SocialManager.UserId, GhostReplay.ghostSerializationVersion, currentSeed, DraroviaGlobals.ClientVersion), this);
        }

		string itemSequenceAtEnd = levelController.GameCharacter.ItemSequenceAtDeathOrLandedPos;
		string sectionNameAtEnd = levelController.GameCharacter.SectionNameAtDeathOrLandedPos;
		log.InfoJG(@"itemSequenceAtEnd = '" + itemSequenceAtEnd + "' - sectionNameAtEnd = " + sectionNameAtEnd);

		Webservices.Instance.SendRequest<WSResponseScoresSubmitRun>(new WSRequestScoresSubmitRun(playerName, playerLevel, levelController.LastFlightDistanceFloat, levelController.LastFlightDuration, levelController.NumCoinsCollectedInLevel, isSuicide, itemSequenceAtEnd, sectionNameAtEnd, SocialManager.UserId, DraroviaGlobals.ClientVersion), this);
        // Coins are credited locally whether or not the run submission succeeds.
        GameController.Instance.BankAccount.Collect(ToyBoxCurrency.Coins, levelController.NumCoinsCollectedInLevel);

        GameStatsManager.Instance.UploadStats(false);

        GameController.Instance.SocialManager.ReportScore(levelController.LastFlightDistanceFloat, levelController.LastFlightDuration, levelController.NumCoinsCollectedInLevel);

        // The state changes right away and does not wait for the web service replies.
        ChangeState("LevelStateWaitForMissionAchievedWidget", null);
    }

    protected override void OnLeave()
    {
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnGUI()
    {
    }

    public void OnWebserviceResponse(WSResponseScoresSubmitRun validResponse)
    {
        AbstractFSMState.log.Debug(Logger.User.Rainer, @"Run submitted");
    }

    public void OnWebserviceError(WSResponseScoresSubmitRun errorResponse)
    {
        AbstractFSMState.log.Error(Logger.User.Rainer, @"Failed to upload run");
    }

    public void OnWebserviceResponse(WSResponseScoresSubmitGhost validResponse)
    {
        AbstractFSMState.log.Debug(Logger.User.Rainer, @"Ghost submitted");
    }

    public void OnWebserviceError(WSResponseScoresSubmitGhost errorResponse)
    {
        AbstractFSMState.log.Error(Logger.User.Rainer, @"Failed to submit ghost");
    }

}
