/*
 * Jump pad whose pool activation calls the base Reset so fuel can be taken again, then resets and
 * enables its mover; a character hit adds a sound and an animation.
 */
using UnityEngine;

public class AcceleratorPad : AbstractJumppad 
{
	protected override GameItems GameItem
	{
		get { return GameItems.AcceleratorPad; }
	}

	
	protected override void OnTriggerEnterCustom( Collider other ) 
	{
		if( other.tag == ElementConstants.LEMMING )
		{			
			AudioController.Play("level_picked_up_speedup");	
			animationAcceleratorPad.Play ("accelerator_air_paddle");
		}
	}
	
	public Animation animationAcceleratorPad;
	public SimplePlatformMover simplePlatformMover;
	
	public void Inactivate ()
	{
		simplePlatformMover.enabled = false;
	}
	
	public void Activate ()
	{
		Reset ();
		simplePlatformMover.Reset();
		simplePlatformMover.enabled = true;
	}
}
