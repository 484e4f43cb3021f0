/*
 * Pool wrapper keyed "PoolableCoinCrate"; activation and inactivation go to the assigned
 * CoinCrate.
 */
using UnityEngine;

public class PoolableCoinCrate : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableCoinCrate";
		}
	}

	public CoinCrate coinCrate;
	
	
	protected override void OnInactivate ()
	{
		coinCrate.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		coinCrate.Activate();
	}
}
