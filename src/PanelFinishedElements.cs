using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// End-of-run summary that steps through coins, meters, player level and missions substates in list
/// order.
/// </summary>
public class PanelFinishedElements : AbstractPanelDeclarations
{
	public const float delayBetweenStarAndSlideout = 0.5f;
	
	public UILabel labelButtonNewGame;
    public UILabel labelCoins;
    public UILabel labelCurrentDistance;		// meters in level/flight
    public UILabel labelBestDistance;
    public UILabel labelTotalCoins;				// coins already colleced before this level
    public UILabel labelPlayerLevel;
    public UILabel labelPlayerRank;
    public UISlider sliderPlayerLevelProgress;
    
	public ParticleSystem coinsRainParticleFX;
	
    
    public ParticleSystem playerLevelParticleFX;
    public ParticleSystem playerLevelUpParticleFX;
    
	private FSMSystem FinishedFsmSystem { get; set; }
    
    private bool IsDead { get; set; }
	private string DebugDeathCause { get; set; }
	
	private bool RestartSubstateMachine { get; set; }
	
	/// <summary>
	/// Skips the finished animations when set to true.
	/// </summary>
	private bool SkipFinishedAnimations { get; set; }
	
	/// <summary>
	/// Request to start a new game when the last substate has finished. 
	/// SkipFinishedAnimations must also be set to true if bot should be set to true or else the flag RequestStartNewGame
	/// will be ignored in favor of SkipFinishedAnimations.
	/// </summary>
	private bool RequestStartNewGame { get; set; }
	
	public bool ShowStarsAchievedReward { get; set; }
	

	protected override void OnInitialize()
	{
		// The order of this list is the order ChangeStateToNextInList walks through, so skipping
		// relies on it ending with FinishedStateIdleFinish.
		List<AbstractFSMState> finishedSubstates = new List<AbstractFSMState>();
		finishedSubstates.Add(new FinishedStateIdleStart("FinishedStateIdleStart"));
		finishedSubstates.Add(new FinishedStateCoins("FinishedStateCoins", this));
        finishedSubstates.Add(new FinishedStateMeters("FinishedStateMeters", this));
        finishedSubstates.Add(new FinishedStatePlayerLevel("FinishedStatePlayerLevel", this));
		finishedSubstates.Add(new FinishedStateMissions("FinishedStateMissions", this));
		finishedSubstates.Add(new FinishedStateIdleFinish("FinishedStateIdleFinish"));
		
		FinishedFsmSystem = FSMSystem.CreateFSM("finished_state", finishedSubstates);
		ShowStarsAchievedReward = false;
		
		// Sets RestartSubstateMachine so the first OnUpdate fills the labels and starts the coins
		// substate.
		ResetAnimationStates();
	}
	
	
	protected override void OnEnter(object onEnterParams)
	{
		this.IsDead = GameController.Instance.LevelController.GameCharacter.IsDead;
	}
	
	
	protected override void OnUpdate()
	{
	    // The restart runs from OnUpdate rather than OnEnter, so values are read one frame after
	    // the panel is entered.
	    if (this.RestartSubstateMachine)
		{
			this.OnScreenAnimationStarted();
			RestartSubstateMachine = false;
		}
		
		// Reaching the final idle state ends any skip; a pending restart request is then carried
		// out.
		if (FinishedFsmSystem.CurrentStateName == "FinishedStateIdleFinish")
		{
			this.SkipFinishedAnimations = false;
			if (this.RequestStartNewGame == true) 
			{
				this.RequestRestartLevel();
			}
		}
		
		// While skipping, one substate is advanced per frame until the idle finish state is
		// reached.
		if (SkipFinishedAnimations == true)
		{
			FinishedFsmSystem.ChangeStateToNextInList(null);
		}
	}
	
	/// <summary>
	/// This is both called by the Update method and when restarting the substates due to the finished substate being called
	/// multiple times before the user presses the replay buttion.
	/// </summary>
	private void OnScreenAnimationStarted()
	{
		PanelMissionsElements missionElements = this.State.GetPanel<PanelMissionsElements>();
		if (missionElements != null)
		{
			missionElements.FillPanelWithStartValues();
		}
		
		// Five stars means a full row, which later decides whether the mission reward boxes
		// appear.
		ShowStarsAchievedReward = GameController.Instance.MissionsController.NumMissionStars >= 5;
		
		LevelController levelController = GameController.Instance.LevelController;
		
		labelCurrentDistance.text = "0m";														// meters in level/flight
		
		labelBestDistance.text = Mathf.FloorToInt(GameController.Instance.GetMaxPreviousLongestFlight()).ToString() + "m";
		
		DebugDeathCause = "DEBUG DeathCause: '" + levelController.GameCharacter.ItemSequenceAtDeathOrLandedPos + "'"; 
		
		labelCoins.text = string.Format(CoinDisplayFormatStrings.coinsLevelFormatString, 0);
		
		// Subtracting this run's coins gives the balance before the level, e.g. 1500 banked with
		// 300 collected shows 001200.
		int nNumCoins = GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins) - levelController.NumCoinsCollectedInLevel;
		labelTotalCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, nNumCoins);						// coins already colleced before this level
			
		// Starts the level bar from the value saved at the last restart, defaulting to 0.
		sliderPlayerLevelProgress.sliderValue = EncryptedPlayerPrefs.GetFloat("Misc.XPSliderValueOld", 0f);
	
	    FinishedFsmSystem.ChangeState("FinishedStateCoins");
	}
	
	/// <summary>
	/// Called when the user presses the restart button during the IdleFinish time.
	/// You can assume that the user has pressed the restart button when ending up in the method.
	/// </summary>
	private void RequestRestartLevel()
	{
		// A restart is only carried out from the final idle state; otherwise the animations are
		// fast-forwarded and the restart happens once OnUpdate sees that state.
		if (FinishedFsmSystem.CurrentStateName == "FinishedStateIdleFinish")
		{
			// Store the old player level progress value so that the next level can start it's animation
			// from this exact value
			EncryptedPlayerPrefs.SetFloat("Misc.XPSliderValueOld", GameController.Instance.PlayerCurrentLevelXP);
			
			// The current XP is stored before retrying so the next summary animates from it.
			GameController.Instance.LevelController.GameCharacter.OnButtonRetry(false);
			
			ResetAnimationStates();
		}
		else
		{
			log.InfoJG("Finished Animation not yet finished.");
			this.SkipFinishedAnimations = true;
			this.RequestStartNewGame = true;
		}
	}
	
	private void ResetAnimationStates()
	{
		this.RestartSubstateMachine = true;
		this.SkipFinishedAnimations = false;
		this.RequestStartNewGame = false;
		
	}

	protected override void OnLeave()
	{
		// Leaving the summary clears the mission stars once a full row was reached.
		GameController.Instance.MissionsController.ResetStarsIfAchieved();
	}
	
	
	protected override void OnGUICustom()
	{
		if (DraroviaGlobals.enableDebugControls)
		{
			GUILayout.Label(DebugDeathCause);
		}
	}
	
	protected override void OnNGUIButton(GameObject sender)
	{
		// return if popup is visible
		if (AbstractPopup.PopupVisible)
		{
			return;
		}
		
		if (sender == null)
		{
			return;
		}

		switch (sender.name)
		{
			case "button_new_game":
			case "button_replay":
				RequestRestartLevel();
			break;
			
			case "button_shop":
				ChangeState("LevelStateToyBox");
			break;
			
			case "button_highscores":
				ChangeState("LevelStateViewHighscores");
			break;
			
			case "button_tree":
				// The next results count up their own flight from the level bar's value now, as after a replay.
				EncryptedPlayerPrefs.SetFloat("Misc.XPSliderValueOld", GameController.Instance.PlayerCurrentLevelXP);
				ResetAnimationStates();
				ChangeState("LevelStateMenuMain");
			break;
		}
	}
	
	
	/// <summary>
	/// Used only when the player levelled up
	/// </summary>
	public void ShowRewardBoxes(PanelRewardBoxElements.RewardReason rewardReason) 
	{
		// Clearing the restart request keeps a pending replay from firing over the reward boxes.
		this.ChangeState("LevelStateRewardBoxes", rewardReason);
		RequestStartNewGame = false;
		if (rewardReason == PanelRewardBoxElements.RewardReason.MissionsFiveStars)
		{
			// The five-star reward is shown once, then cleared.
			this.ShowStarsAchievedReward = false;
		}
	}
	
	
	public void AnimateFinishedMission(int zeroBasedMissionIndex, FinishedStateMissions.MissionAnimationFinishedDelegate animationFinishedDelegate)
	{
		// The error is only logged; the coroutine still starts, with no delegate to invoke.
		if (animationFinishedDelegate == null)
		{
			log.Error(Logger.User.Fendario, "animationFinishedDelegate == null");
		}
		
		StartCoroutine(AnimateFinishedMissionCoroutine(zeroBasedMissionIndex, animationFinishedDelegate));
	}
	
	private IEnumerator AnimateFinishedMissionCoroutine(int zeroBasedMissionIndex, FinishedStateMissions.MissionAnimationFinishedDelegate animationFinishedDelegate) 
	{
		PanelMissionsElements panelMissionsElements = this.State.GetPanel<PanelMissionsElements>();
		panelMissionsElements.AnimateSingleStarAchieved(zeroBasedMissionIndex);
		
		// The slide-out waits half a second after the star animation starts.
		yield return new WaitForSeconds(delayBetweenStarAndSlideout);
		
		panelMissionsElements.AnimateSingleMissionAchievedSlide(zeroBasedMissionIndex);
		
		if (animationFinishedDelegate != null)
		{
			animationFinishedDelegate();
		}
	}
}
