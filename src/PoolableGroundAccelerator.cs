/*
 * Pool wrapper keyed "PoolableGroundAccelerator"; it hands activation and inactivation to the
 * assigned GroundAcceleratorPad, which must be set.
 */
using UnityEngine;

public class PoolableGroundAccelerator : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableGroundAccelerator";
		}
	}
	
	public GroundAcceleratorPad groundAcceleratorPad;
	
	protected override void OnInactivate ()
	{
		groundAcceleratorPad.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		groundAcceleratorPad.Activate();
	}
}
