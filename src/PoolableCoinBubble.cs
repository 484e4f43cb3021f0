/*
 * Pool wrapper filed under "PoolableCoinBubble"; it forwards Activate and Inactivate to its
 * assigned CoinMagnetBubbleScript.
 */
using UnityEngine;

public class PoolableCoinBubble : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableCoinBubble";
		}
	}
	
	public CoinMagnetBubbleScript followerComponent;
	
	
	
	protected override void OnInactivate ()
	{
		followerComponent.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		followerComponent.Activate();
	}
}
