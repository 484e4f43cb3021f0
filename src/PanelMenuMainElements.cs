using UnityEngine;

public class PanelMenuMainElements : AbstractPanelDeclarations
{
	public UILabel labelBankAccountCoins;
	
	protected override void OnEnter(object onEnterParams)
	{
		// The balance is read only on entering, so it does not refresh while the panel is shown.
		labelBankAccountCoins.text = string.Format("{0:000000}", GameController.Instance.BankAccount.GetAmount(ToyBoxCurrency.Coins));
	}
}
