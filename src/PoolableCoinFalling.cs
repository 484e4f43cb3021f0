/*
 * Pool wrapper keyed "PoolableCoinFalling"; it uses the same CoinMagnetCoinScript as generic coins
 * but keeps its own pool list.
 */
using UnityEngine;

public class PoolableCoinFalling : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableCoinFalling";
		}
	}
	
	public CoinMagnetCoinScript followerComponent;
	
	
	protected override void OnInactivate ()
	{
		followerComponent.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		followerComponent.Activate();
	}
}
