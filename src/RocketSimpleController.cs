/*
 * Drives a rocket attached to the game character. Each frame it maps the character's normalized
 * fuel onto the x texture offset of the fuel tank, and EnableRocketStream switches the steam
 * particles and trails together. SplitOffRocket detaches the rocket and gives it its own rigidbody
 * and a velocity based on the character's. After a one-second delay, touching any non-lemming
 * object makes it explode and go inert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketSimpleController : MonoBehaviour
{
	// we base this value on a new texture added to the fuel tank material
	// if the number of configurable rockets will increase, more textures are needed
	// 0.1 full, 0.45 empty
	private const float fuelTextureOffsetFull = 0.1f;
	private const float fuelTextureOffsetEmpty = 0.45f;
	
	protected static readonly Logger log = new Logger(typeof(RocketSimpleController));
	
	private Material FuelTankMaterial
	{
		get;
		set;
	}
	
	private LemmingBaseBehavior GameCharacter
	{
		get;
		set;
	}
	
	// particle system to activate on collision
	public ParticleSystem particlesExplosion;
	public ParticleSystem particlesRocketSteam;
	public GameObject rocketGO;
	public List<TrailRenderer> trailRenderers;
	
	public GameObject fuelTank;
	public List<LemmingControlProperties> controlProperties;
	private bool ExplodeOnCollision
	{
		get;
		set;
	}
	
	public void Start()
	{
		// Needs GameController.Instance and its LevelController to exist when Start runs.
		GameCharacter = GameController.Instance.LevelController.GameCharacter;
		ExplodeOnCollision = false;
		FuelTankMaterial = fuelTank.renderer.material;
		
		SetDisplayedFuel(1f);
		
		EnableRocketStream(false);
	}
	
	public void Update()
	{
		SetDisplayedFuel(GameCharacter.LemmingFuelNormalized);
	}

	public void SplitOffRocket ()
	{
		// detach rocket from parent
		gameObject.transform.parent = null;
		
		// enable collider
		collider.enabled = true;

		// lemming char's rigidbody...
		Rigidbody lemmingRBody = GameCharacter.RBody;
		// ... to add force to the new elemnts rbody
		Rigidbody newRBodyAdded = gameObject.AddComponent <Rigidbody>();

		newRBodyAdded.isKinematic = false;
		// The new velocity is the character's velocity plus 5 on x and 7 on y, with z zeroed. For
		// example, (10, -2, 0.5) becomes (15, 5, 0).
		newRBodyAdded.velocity = new Vector3(lemmingRBody.velocity.x + 5f, lemmingRBody.velocity.y + 7, 0f);
		newRBodyAdded.drag = 0.9f;
		newRBodyAdded.interpolation = RigidbodyInterpolation.Interpolate;
		
		// start Coroutine
		StartCoroutine(EnableExplodeOnCollision(1.0f));	
	}
	
	/// <summary>
	/// Stay fires on every physics step while contact lasts, so a rocket already touching something
	/// when the delay ends still explodes.
	/// </summary>
	public void OnCollisionStay(Collision other)
	{
		if(ExplodeOnCollision && other.gameObject.tag != ElementConstants.LEMMING)
		{
			ExplodeAndDeactivate();
		}
	}
	
	public void EnableRocketStream(bool flag)
	{
		log.InfoJG("EnableRocketStream(" + flag + ")");
		
		if(flag)
		{
			particlesRocketSteam.Play();
		}
		else
		{
			particlesRocketSteam.Stop();
		}
		
		if(trailRenderers != null)
		{
			trailRenderers.ForEach(item => item.enabled = flag);
		}
	}
	
	private void ExplodeAndDeactivate()
	{
		particlesExplosion.Play();
		rocketGO.SetActive(false);
		EnableRocketStream(false);
		rigidbody.isKinematic = true;
		// With the body kinematic and the collider off, no further collision callbacks arrive, so
		// the explosion is not triggered again.
		collider.enabled = false;
	}
	
	private IEnumerator EnableExplodeOnCollision(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.ExplodeOnCollision = true;
	}
	
    private void SetDisplayedFuel(float percentage)
	{
		// 0.1 full, 0.45 empty
		float fuelTextureOffset = Mathf.Lerp(fuelTextureOffsetEmpty, fuelTextureOffsetFull, Mathf.Clamp01(percentage));
		// The clamped fraction picks a point between the empty and full offsets. For example, 0.5
		// gives 0.275, and values outside 0 to 1 stop at 0.45 or 0.1.
		FuelTankMaterial.mainTextureOffset = FuelTankMaterial.mainTextureOffset.NewSetX(fuelTextureOffset);
	}
}
