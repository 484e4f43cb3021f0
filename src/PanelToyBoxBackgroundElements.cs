/*
 * Keeps the toy box header in sync: the coin balance and the stored counts of three consumables
 * are rewritten together on entry, whenever the bank balance changes and whenever a toy box item
 * purchase is reported. Both handlers are subscribed once at initialization.
 */
using UnityEngine;

public class PanelToyBoxBackgroundElements : AbstractPanelDeclarations
{
	public UILabel labelTitle;								// we show the items name where items are usually placed
	public UILabel labelNumCoins;							// coins currently in bank account - update on BankAccountBalanceChanged event
	public UILabel labelConsumableStorageCoinMagnet;		// consumable storage values
	public UILabel labelConsumableStorageForwardBoost;		// consumable storage values
	public UILabel labelConsumableStorageShield;			// consumable storage values
	
	protected override void OnInitialize ()
	{
		GameController.Instance.BankAccount.BankAccountBalanceChanged += UpdateMoneyDisplay;
		// Game events are filtered in OnGameEvent, where only ToyBoxItemPurchased triggers the
		// refresh.
		GameController.Instance.GameStatsController.OnGameEventReported += OnGameEvent;
	}
	
	protected override void OnEnter(object onEnterParams)
	{
		UpdateMoneyDisplay();
	}
	
	public void UpdateMoneyDisplay()
	{
		GameController gameController = GameController.Instance;
		labelNumCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, gameController.BankAccount.GetAmount(ToyBoxCurrency.Coins));
		
		// consumables
		ToyBoxManager toyBoxManager = gameController.ToyBoxManager;
		// Item identifiers are fixed strings; each label shows the manager's storage count for
		// that item.
		labelConsumableStorageCoinMagnet.text = toyBoxManager.GetStorageAmountForConsumableItem("consumable_coin_magnet").ToString();
		labelConsumableStorageForwardBoost.text = toyBoxManager.GetStorageAmountForConsumableItem("consumable_forward_boost").ToString();
		labelConsumableStorageShield.text = toyBoxManager.GetStorageAmountForConsumableItem("consumable_shield").ToString();
	}
	
	private void OnGameEvent(AbstractGameEvent gameEvent)
	{
		if (gameEvent.GameEventType == GameEventType.ToyBoxItemPurchased)
		{
			this.UpdateMoneyDisplay();
		}
	}
}
