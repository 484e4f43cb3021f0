/*
 * Pool wrapper keyed "PoolableJumppadSimple"; activation and inactivation go to its assigned
 * JumpPad.
 */
using UnityEngine;

public class PoolableJumppadSimple : AbstractPoolableItem 
{
	public override string PoolItemId {
		get {
			return "PoolableJumppadSimple";
		}
	}

	public JumpPad jumpPad;
	
	
	protected override void OnInactivate ()
	{
		jumpPad.Inactivate();
	}
	
	protected override void OnActivate ()
	{
		jumpPad.Activate();
	}
}
