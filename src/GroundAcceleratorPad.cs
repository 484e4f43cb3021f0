/*
 * Plays a speed-up sound and the pad animation when the lemming enters its trigger. Activate
 * resets that animation to its clip and resets the pad for reuse.
 */
using UnityEngine;

public class GroundAcceleratorPad : AbstractJumppad
{
	public Animation animationGroundAcceleratorPad;
	
	protected override GameItems GameItem {
		get { return GameItems.GroundAcceleratorPad; }
	}

	protected override void OnTriggerEnterCustom (Collider other) {
		if (other.tag == ElementConstants.LEMMING) {
			AudioController.Play("level_picked_up_speedup");
		    animationGroundAcceleratorPad.Play();
		}
	}

    public void Inactivate()
    {
    }

    public void Activate()
    {
		AnimationHelperTools.ResetAnimation(animationGroundAcceleratorPad, animationGroundAcceleratorPad.clip);
		this.Reset();
    }
}
