/*
 * Plays the coin part of the level-end screen. The level's coin label counts up from zero, then
 * the total coin label counts up from the balance before the level to the current bank amount, and
 * then the state moves to the next state in the list. Both labels are worked out from TimeInState
 * each frame rather than added to, so a skipped frame never leaves a count behind. OnLeave writes
 * the exact final values, so leaving early still leaves correct labels.
 */
using UnityEngine;

public class FinishedStateCoins : AbstractFSMState
{
	private const float coinsCountLevelStartDelay = 0.5f;
	private const float coinsCountToyboxStartDelay = 1.25f;
	private const float coinsCountUpDuration = 0.5f;
	
	/// <summary>
	/// 1.25 + 0.5 + 0.1 = 1.85 s, so the state leaves 0.1 s after the total-coins count has reached
	/// its end.
	/// </summary>
	private float timeToExit = (coinsCountToyboxStartDelay + coinsCountUpDuration) + 0.1f;
	
	#region Properties
	private PanelFinishedElements PanelFinishedElements
	{
		get;
		set;
	}
	#endregion
	
	private bool CoinsParticleFXPlayed
	{
		get;
		set;
	}
	
	#region Public methods
	public FinishedStateCoins(string stateName, PanelFinishedElements panelFinishedElements) : base(stateName)
	{
		this.PanelFinishedElements = panelFinishedElements;
	}
	#endregion
	
	#region FSM
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		AbstractFSMState.log.InfoJG("FinishedStateCoins.OnEnter()");
		
		this.CoinsParticleFXPlayed = false;
		
		// coins
		if (GameController.Instance.LevelController.NumCoinsCollectedInLevel == 0)
		{
			// With no coins, the state exits on the first update where TimeInState is above zero,
			// before either count starts.
			this.timeToExit = 0.0f;
		}
		else
		{
			// Set again each time: a run without coins left it at zero.
			this.timeToExit = (coinsCountToyboxStartDelay + coinsCountUpDuration) + 0.1f;
			AudioController.Play("sound_coin_rain");
		}
	}

	protected override void OnUpdate()
	{
		LevelController currentLevelController = GameController.Instance.LevelController;

		//coins
		if (this.TimeInState > coinsCountLevelStartDelay)
		{
			if (!this.CoinsParticleFXPlayed)
			{
				this.PanelFinishedElements.coinsRainParticleFX.Play();
				this.CoinsParticleFXPlayed = true;
			}
			// This is the fraction of the count-up done, from 0 to 1. For 10 coins at TimeInState
			// 0.75 it is (0.75 - 0.5) / 0.5 = 0.5, so the label shows 5.
			float factorCoinsInLevel = Mathf.Clamp01((this.TimeInState - coinsCountLevelStartDelay) / coinsCountUpDuration);
			float coinsInLevelToCount = currentLevelController.NumCoinsCollectedInLevel * factorCoinsInLevel;
			this.PanelFinishedElements.labelCoins.text = string.Format(CoinDisplayFormatStrings.coinsLevelFormatString, Mathf.RoundToInt(coinsInLevelToCount));
		}

		if (this.TimeInState > coinsCountToyboxStartDelay)
		{
			float factorTotalCoinsInLevel = Mathf.Clamp01((this.TimeInState - coinsCountToyboxStartDelay) / coinsCountUpDuration);
			// The bank already holds this level's coins, so the count starts at the balance minus
			// them. With 110 in the bank and 10 collected, at TimeInState 1.5 it shows Lerp(100,
			// 110, 0.5) = 105.
			float totalCoinsInLevelToCount = Mathf.Lerp(GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins) - currentLevelController.NumCoinsCollectedInLevel, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins), factorTotalCoinsInLevel);
			this.PanelFinishedElements.labelTotalCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, Mathf.RoundToInt(totalCoinsInLevelToCount));
		}

		if (this.TimeInState > this.timeToExit)
		{
			this.FsmSystem.ChangeStateToNextInList();
		}
	}

	protected override void OnLeave()
	{
		LevelController currentLevelController = GameController.Instance.LevelController;
		
		// coins
		this.PanelFinishedElements.labelCoins.text = string.Format(CoinDisplayFormatStrings.coinsLevelFormatString, currentLevelController.NumCoinsCollectedInLevel);
		this.PanelFinishedElements.labelTotalCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		
		this.PanelFinishedElements.coinsRainParticleFX.Stop();
		
		// A positive timeToExit marks a run where OnEnter started the rain sound.
		if (this.timeToExit > 0.0f)
		{
			AudioController.Stop("sound_coin_rain");
			AudioController.Play("sound_coin_rain_end");
		}
	}
	#endregion
}
