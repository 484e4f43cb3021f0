/*
 * Shows the bank account's coin balance on the launch panel, refreshed on entry and, through a
 * handler subscribed once at initialization, whenever the balance changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelLaunchElements : AbstractPanelDeclarations
{
	public UILabel labelCoinsInBankAccount;
	
	public List<ConsumableButtonElements> consumableButtons;
	
	protected override void OnInitialize ()
	{
		GameController.Instance.BankAccount.BankAccountBalanceChanged += this.UpdateCoinDisplay;
	}
	
	protected override void OnEnter(object onEnterParams)
	{
		UpdateCoinDisplay();
	}
	
	private void UpdateCoinDisplay()
	{
		labelCoinsInBankAccount.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
	}
}
