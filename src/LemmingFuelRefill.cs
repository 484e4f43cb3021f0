/*
 * A fuel refill pickup: when a lemming triggers it, it plays a sound, hides its colliders and
 * renderers if configured to, and disables this component.
 */
using UnityEngine;

public class LemmingFuelRefill : AbstractJumppad
{
	public bool hideWhenCollected = false;
	
	protected override GameItems GameItem { get { return GameItems.FuelRefill; } }

	protected override void OnTriggerEnterCustom (Collider other)
	{
		if (other.tag == ElementConstants.LEMMING) {
			
			AudioController.Play("level_picked_up_fuel_refill");
			
			if (hideWhenCollected) {
				EnableCollidersAndRenderers(false);
			}
			
			enabled = false;
		}
	}
}
