/*
 * Fills the main menu's coin label with the bank balance each time the panel is entered.
 */
using UnityEngine;

public class PanelMenuMainElements : AbstractPanelDeclarations
{
	public UILabel labelBankAccountCoins;
	
	protected override void OnEnter(object onEnterParams)
	{
		labelBankAccountCoins.text = string.Format(CoinDisplayFormatStrings.coinsToyBoxFormatString, GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
	}
}
