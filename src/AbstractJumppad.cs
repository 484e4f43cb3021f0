/*
 * Base trigger for pads the character passes through. When the character enters, it reports a hit
 * event and plays the particle effect. It plays the audio only if a velocity change is allowed,
 * adds fuel once per Reset, and applies the air-control overrides. Other bodies get the exit
 * velocity unless this pad is a CoinCrate, TntCrate or Balloon. The velocity goes to the
 * collider's rigidbody, or its parent's, and OnTriggerEnterCustom runs last for subclasses.
 */
using UnityEngine;

public abstract class AbstractJumppad : MonoBehaviour
{
	/// <summary>
	/// A zero vector turns off the velocity change, because of the sqrMagnitude test below.
	/// </summary>
	public Vector3 lemmingExitVelocity;
	public ParticleSystem optionalParticleFXOnHit;
	public float dragOverride = 0.0f;
	public float fuel = 0.5f;
	public float forceFactorDownOverride = 100f;
	public Transform deathCauseCenterPoint;
	
	protected readonly Logger log = new Logger( typeof( AbstractJumppad ));
	
	protected abstract GameItems GameItem { get; }
	private bool  isFuelPicked = false;
	private LevelController levelController;
	
	private bool  IsFuelPicked {
		get { return isFuelPicked; }
		set { isFuelPicked = value; }
	}
	
	protected LevelController LevelController {
		get {
			if (levelController == null) {
				levelController = GameController.Instance.LevelController;
			}
			
			return levelController;
		}
	}
	
	public void OnTriggerEnter( Collider other )
	{
		bool allowVelocityChange = true;
		
		if( other.tag == ElementConstants.LEMMING )
		{	
			var lemmingBHVR = other.gameObject.GetComponent <LemmingBaseBehavior>();
			
			// Only a character in AIR or LANDING_ROLL is launched; a rolling character is first
			// switched to AIR.
			if (lemmingBHVR.GetState() != LemmingBaseBehavior.State.AIR && lemmingBHVR.GetState() != LemmingBaseBehavior.State.LANDING_ROLL)
			{
				allowVelocityChange = false;
			}
			
			if (lemmingBHVR.GetState() == LemmingBaseBehavior.State.LANDING_ROLL)
			{
				lemmingBHVR.SwitchState (LemmingBaseBehavior.State.AIR);
			}
			
			log.Info (Logger.User.Welvetro, "Lemming on AbstractJumppad");
			
			
			GameController.Instance.GameStatsController.ReportEvent (new GameItemHitEvent( GameItem ));
				
			PlayDestructionParticleFX();
			
			if( allowVelocityChange == true && audio != null )
			{
				audio.Play();
			}
			
			// Fuel is added only on the first character hit until Reset clears the flag.
			if (IsFuelPicked == false)
			{
				LevelController.GameCharacter.LemmingFuel += fuel;
				IsFuelPicked = true;
			}
			
			LevelController.GameCharacter.AirControl.SetStateAfterPowerUp(forceFactorDownOverride, dragOverride);
			
		}
		else if( this is CoinCrate || this is TntCrate || this is Balloon )
		{
			allowVelocityChange = false;
		}
		
		
		if( allowVelocityChange == true )
		{
			// Falls back only one level up, to the parent's rigidbody.
			Rigidbody rbody = other.rigidbody;
			
			if( rbody == null && other.transform.parent != null )
			{
				rbody = other.transform.parent.rigidbody;
			}
			
			if( rbody != null && rbody.isKinematic == false && lemmingExitVelocity.sqrMagnitude > float.Epsilon )
			{
				// Never slows the body along x: a faster body keeps its own x speed; the pad's own
				// exit velocity stays as configured for later hits.
				Vector3 exitVelocity = lemmingExitVelocity;
				if( rbody.velocity.x > exitVelocity.x )
				{
					exitVelocity = exitVelocity.NewSetX( rbody.velocity.x );
				}
				
				rbody.velocity = exitVelocity;
			}
		}
		
		OnTriggerEnterCustom( other );
		
	}
	
	protected virtual void OnTriggerEnterCustom( Collider other ) { }
	
	protected void PlayDestructionParticleFX()
	{
		if( optionalParticleFXOnHit != null )
		{
			optionalParticleFXOnHit.Play();
		}
	}
	
	/// <summary>
	/// Covers only active children; renderers on objects with a particle system are left alone, so
	/// effects keep drawing.
	/// </summary>
	protected void EnableCollidersAndRenderers( bool flag )
	{
		Renderer[] renderers = GetComponentsInChildren <Renderer>();
		
		if (renderers != null && renderers.Length>0)
		{
			foreach( var renderer in renderers)
			{
				if (renderer.particleSystem == null)
				{
					renderer.enabled = flag;
				}
			}
		}
		
		Collider[] colliders = GetComponentsInChildren <Collider>();
		
		if (colliders != null && colliders.Length > 0)
		{
			foreach( var collider in colliders)
			{
				collider.enabled = flag;
			}
		}
	}
	
	/// <summary>
	/// Clears only the fuel flag; the other fields keep their values.
	/// </summary>
	protected  void Reset ()
	{
		IsFuelPicked = false;	
	}
}
