/*
 * A jump pad that plays a sped-up bump animation on every trigger, and a spring sound for
 * lemmings. Its separate lemming collider stays disabled until the game character is dead.
 */
using UnityEngine;

public class JumpPad : AbstractJumppad
{
	public Collider lemmingCollider;
	protected override GameItems GameItem { get { return GameItems.JumpPad; } }
	
	private string bumpAnimationClipName = "bump_jumppad";

	public void Start()
	{
		// A speed of 3 plays the bump clip three times faster; if the clip is missing, this step
		// is skipped.
		AnimationState animState = animation[bumpAnimationClipName];
		if (animState != null) {
			animState.speed = 3;
		}
		
		if (lemmingCollider != null) {
			lemmingCollider.enabled = false;
		}
	}
	
	public void Update() {
		
		// Once the character dies, the lemming collider is switched on, and only once, since the
		// check requires that it is still disabled.
		if (LevelController != null && LevelController.GameCharacter != null && LevelController.GameCharacter.IsDead 
			&& lemmingCollider != null && lemmingCollider.enabled == false) {
			
			lemmingCollider.enabled = true;
		}
	}
	
	protected override void OnTriggerEnterCustom (Collider other)
	{
		if (other.tag == ElementConstants.LEMMING) {
			AudioController.Play("level_coil_spring");
		}
		
		animation.Play(bumpAnimationClipName);
	}

	public void Inactivate()
	{
		lemmingCollider.enabled = false;
	}
	
	public void Activate()
	{
		lemmingCollider.enabled = false;
		// The bump animation is rewound before the base Reset, so a reused pad starts from its
		// initial pose.
		AnimationHelperTools.ResetAnimation(animation, bumpAnimationClipName);
		
		Reset();
	}
}
