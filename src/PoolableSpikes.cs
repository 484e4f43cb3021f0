/*
 * Pool wrapper keyed "PoolableSpikes"; activation and inactivation go to the assigned TrapSpikes.
 */
using UnityEngine;

public class PoolableSpikes : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableSpikes";
		}
	}
	
	public TrapSpikes trapSpikes;
	
	protected override void OnInactivate ()
	{
		trapSpikes.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		trapSpikes.Activate();
	}
}
