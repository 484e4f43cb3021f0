/*
 * Pool wrapper keyed "PoolableTNTCrate"; activation and inactivation go to the assigned TntCrate.
 */
using UnityEngine;

public class PoolableTNTCrate : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableTNTCrate";
		}
	}

	public TntCrate tntCrate;
	
	
	protected override void OnInactivate ()
	{
		tntCrate.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		tntCrate.Activate();
	}
}
