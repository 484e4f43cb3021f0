/*
 * Pools accelerator pads under "PoolableAccelerator", forwarding activation and inactivation to
 * the assigned AcceleratorPad, which resets and toggles its mover.
 */
using UnityEngine;

public class PoolableAccelerator : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableAccelerator";
		}
	}

	public AcceleratorPad acceleratorPad;

	protected override void OnInactivate ()
	{
		acceleratorPad.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		acceleratorPad.Activate();
	}
}
