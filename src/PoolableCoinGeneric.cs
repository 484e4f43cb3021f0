/*
 * Pool wrapper keyed "PoolableCoinGeneric"; it forwards to a CoinMagnetCoinScript, while falling
 * coins use that script in a separate list.
 */
using UnityEngine;

public class PoolableCoinGeneric : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableCoinGeneric";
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
