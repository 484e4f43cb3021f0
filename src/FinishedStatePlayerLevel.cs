/*
 * Animates the player's XP bar on the level-end panel and handles a level-up, then moves to the
 * next state in the list. OnInitialize subscribes to game events, so a PlayerLevelUp reported even
 * while another state is current sets a flag that this state later uses and clears. While the
 * panel is active, OnUpdate follows a timeline on TimeInState: the bar fills from 0.15 s to 1.15
 * s, the level-up reset starts at 1.25 s, reward boxes appear at 2.15 s and the state exits at
 * 2.25 s. OnLeave sets the final bar and labels and shows any reward boxes still owed.
 */
using UnityEngine;

public class FinishedStatePlayerLevel : AbstractFSMState
{
	private const float levelCountStartDelay = 0.15f;
	private const float levelCountUpDuration = 1f;
	private const float levelCountResetDelay = 1.25f;
	private const float playerLevelRewardBoxDelay = 2.15f;
	
	/// <summary>
	/// This is 0.1 s after the level-up reward boxes are due.
	/// </summary>
	private float timeToExit = 2.25f;
	
	#region Properties
	private PanelFinishedElements PanelFinishedElements
	{
		get;
		set;
	}
	#endregion

	private bool PlayerLevelFXPlayed
	{
		get;
		set;
	}
	
	private bool PlayerLeveledUp
	{
		get;
		set;
	}
	
	#region Public methods
	public FinishedStatePlayerLevel(string stateName, PanelFinishedElements panelFinishedElements) : base(stateName)
	{
		this.PanelFinishedElements = panelFinishedElements;
	}
	#endregion

	#region FSM
	protected override void OnInitialize()
	{
		this.PlayerLeveledUp = false;
		
		GameController.Instance.GameStatsController.OnGameEventReported += this.OnGameEvent;
	}

	protected override void OnEnter(object onEnterParams)
	{
		AbstractFSMState.log.InfoJG("FinishedStatePlayerLevel.OnEnter()");
		
		this.PlayerLevelFXPlayed = false;
	}

	protected override void OnUpdate()
	{
		if (this.PanelFinishedElements.gameObject.activeInHierarchy)
		{
			//player level
			if (this.TimeInState > levelCountStartDelay)
			{
				if (!this.PlayerLevelFXPlayed)
				{
					this.PanelFinishedElements.playerLevelParticleFX.Play();
					this.PlayerLevelFXPlayed = true;
					
					AudioController.Play("sound_experience_gain");
				}
				float factorPlayerLevel = Mathf.Clamp01((this.TimeInState - levelCountStartDelay) / levelCountUpDuration);
				// The fill starts from a stored value and moves toward the current level's XP, or
				// toward a full bar when a level-up is flagged. With 0.6 stored and a level-up, at
				// TimeInState 0.65 the factor is 0.5, so the bar shows 0.6 + 0.5 * 0.4 = 0.8.
				float oldXPSliderValue = EncryptedPlayerPrefs.GetFloat("Misc.XPSliderValueOld", 0.0f);
				float currentXPSliderValue = GameController.Instance.PlayerCurrentLevelXP;
				if (this.PlayerLeveledUp)
				{
					currentXPSliderValue = 1.0f;
				}
				float valueToAdd = currentXPSliderValue - oldXPSliderValue;
				float playerLevelXPToCount = oldXPSliderValue + (factorPlayerLevel * valueToAdd);
				
				// A value above a full bar wraps by one bar, so 1.2 shows as 0.2.
				if (playerLevelXPToCount > 1.0f)
				{
					playerLevelXPToCount = playerLevelXPToCount - 1.0f;
				}
				
				this.PanelFinishedElements.sliderPlayerLevelProgress.sliderValue = playerLevelXPToCount;
				
				// Keeps the particle effect at the bar's fill point along the slider's full width.
				this.PanelFinishedElements.playerLevelParticleFX.transform.localPosition = this.PanelFinishedElements.playerLevelParticleFX.transform.localPosition.NewSetX(this.PanelFinishedElements.sliderPlayerLevelProgress.fullSize.x * playerLevelXPToCount);
			}

			// This runs every frame from 1.25 s until the flag is cleared. It overrides the fill
			// just set with an empty bar for the new level, and the isPlaying check keeps the
			// effect from restarting each frame.
			if (this.PlayerLeveledUp && this.TimeInState > levelCountResetDelay)
			{
				this.PanelFinishedElements.sliderPlayerLevelProgress.sliderValue = 0f;
				this.PanelFinishedElements.labelPlayerLevel.text = GameController.Instance.PlayerLevel.ToString();
				this.PanelFinishedElements.labelPlayerRank.text = GameController.Instance.PlayerRankLocalized;
				if (!this.PanelFinishedElements.playerLevelUpParticleFX.isPlaying)
				{
					this.PanelFinishedElements.playerLevelUpParticleFX.Play();
				}
			}

			// Clearing the flag makes this fire once and also ends the reset block above.
			if (this.TimeInState > playerLevelRewardBoxDelay && this.PlayerLeveledUp)
			{
				this.PlayerLeveledUp = false;
				AudioController.Play("sound_level_up");
				this.PanelFinishedElements.ShowRewardBoxes(PanelRewardBoxElements.RewardReason.PlayerLevelUp);
			}

			if (this.TimeInState > this.timeToExit)
			{
				this.FsmSystem.ChangeStateToNextInList();
			}
		}
	}

	protected override void OnLeave()
	{
		// player level
		this.PanelFinishedElements.playerLevelParticleFX.Stop();
		this.PanelFinishedElements.sliderPlayerLevelProgress.sliderValue = GameController.Instance.PlayerCurrentLevelXP;
		this.PanelFinishedElements.labelPlayerLevel.text = GameController.Instance.PlayerLevel.ToString();
		this.PanelFinishedElements.labelPlayerRank.text = GameController.Instance.PlayerRankLocalized;
		// Reward boxes owed for a level-up are still shown when the state is left before 2.15 s.
		if (this.PlayerLeveledUp)
		{
			this.PlayerLeveledUp = false;
			this.PanelFinishedElements.ShowRewardBoxes(PanelRewardBoxElements.RewardReason.PlayerLevelUp);
		}
	}
	#endregion
	
	#region Controllers
	private void OnGameEvent(AbstractGameEvent gameEvent)
	{
		switch (gameEvent.GameEventType)
		{
		case GameEventType.PlayerLevelUp:
			this.PlayerLeveledUp = true;
			break;
		case GameEventType.RewardBoxCoins:
			int totalCoins = GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins);
			this.PanelFinishedElements.labelTotalCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, totalCoins);
			break;
		}
	}
	#endregion
}
