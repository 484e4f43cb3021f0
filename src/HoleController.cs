/*
 * Moves one pop-up figure between its starting position and the raised height popoutPositionY,
 * taking popTime for each rise or fall. ShowLemming raises it for a given time, and Update lerps
 * the position, counts that time down and sinks the figure again. A click while it is up reports
 * its type to the ScoreController, fires particles and sinks it.
 */
using UnityEngine;

public class HoleController : MonoBehaviourCachedComponents
{
	public float popoutPositionY;
	public float popTime;

	private ScoreController scoreController;
	
	private float currentPopTime;
	
	private bool visible;
	private float showTime;
	
	private int type;
	
	private Vector3 positionHidden;
	private Vector3 positionShown;

	private UnityEngine.Animation lemmingAnimation;
	private UnityEngine.ParticleEmitter lemmingParticleEmitter;
	
	public UnityEngine.Renderer lemmingRenderer;
	public UnityEngine.Material[] lemmingMaterials;
	
	public float rendererDisableY;
	
	// animation tweak parameter
	public float animationLookSpeed = 2.5f;

	public void Start()
	{
		this.visible = false;
		
		this.positionHidden = this.transform.position;
		this.positionShown = this.positionHidden;
		this.positionShown.y = this.popoutPositionY;
		
		// Starting above zero makes the first frames lerp toward the hidden end instead of
		// starting from the raised position.
		this.currentPopTime = 1.0f;
		
		this.lemmingAnimation = this.gameObject.GetComponentInChildren(typeof(UnityEngine.Animation)) as UnityEngine.Animation;
		
		foreach (UnityEngine.AnimationState animationState in this.lemmingAnimation)
		{
			if (animationState.name == "look")
			{
				animationState.speed = this.animationLookSpeed;
			}
		}
		this.lemmingAnimation.Play();
		
		this.lemmingParticleEmitter = this.gameObject.GetComponentInChildren(typeof(UnityEngine.ParticleEmitter)) as UnityEngine.ParticleEmitter;
		
		// Requires a scene object named score_controller that has a ScoreController component.
		this.scoreController = UnityEngine.GameObject.Find("score_controller").GetComponent("ScoreController") as ScoreController;
	}
	
	public void Update()
	{
		this.currentPopTime += Time.deltaTime;
		
		if (this.visible)
		{
			this.showTime -= Time.deltaTime;
			this.transform.position = Vector3.Lerp(this.positionHidden, this.positionShown, this.currentPopTime / this.popTime);
			if (this.showTime < 0.0f)
			{
				this.HideLemming();
			}
			
			this.lemmingAnimation.CrossFade("look");
		}
		else
		{
			this.transform.position = Vector3.Lerp(this.positionShown, this.positionHidden, this.currentPopTime / this.popTime);
		}
		
		if (this.transform.position.y < this.rendererDisableY)
		{
			this.lemmingRenderer.enabled = false;
		}
		else
		{
			this.lemmingRenderer.enabled = true;
		}
	}

	public void ShowLemming(int type, float showTime)
	{
		// A hole that is already showing ignores new requests, so its first type and time stay.
		if (this.visible)
		{
			return;
		}

		this.type = type;
		this.lemmingRenderer.material = this.lemmingMaterials[type];
		// The countdown starts with the rise. For example, showTime 3 and popTime 0.5 give 2 s, so
		// the figure is fully up at 0.5 s, starts sinking at 2 s and is down at 2.5 s.
		this.showTime = showTime - 2.0f * this.popTime;
		this.currentPopTime = 0.0f;
		this.visible = true;
	}
	
	private void HideLemming()
	{
		if (!this.visible)
		{
			return;
		}

		this.currentPopTime = 0.0f;
		this.visible = false;
	}
	
	public void OnMouseUp()
	{
		// HideLemming clears visible, so each appearance scores at most one hit.
		if (this.visible)
		{
			this.scoreController.OnPlayerHit(this.type);
			this.lemmingParticleEmitter.emit = true;
			this.HideLemming();
		}
	}
}
