/*
 * Pool wrapper keyed "PoolablePoisonCloud"; it forwards activation and inactivation to the
 * assigned PoisonCloud.
 */
using UnityEngine;

public class PoolablePoisonCloud : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolablePoisonCloud";
		}
	}
	
	public PoisonCloud poisonCloud;
	
	
	protected override void OnInactivate ()
	{
		poisonCloud.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		poisonCloud.Activate();
	}
}
