/*
 * Tints the trail material's "_TintColor" by the lemming's state. In air or landing roll it eases
 * toward colorUp while steering is positive, otherwise toward colorNeutral. In the death sequence
 * it jumps to colorDown. The air control input is fetched lazily, so the first Update only caches
 * it and colors nothing.
 */
using UnityEngine;

[RequireComponent(typeof(LemmingBaseBehavior))]
[RequireComponent(typeof(TrailRenderer))]
public class LemmingTrailColorizer : MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(LemmingTrailColorizer));
	
    private LemmingAirControl LemmingAirControl
    {
        get;
        set;
    }
	
	private Material TrailRendererMaterial
	{
		get;
		set;
	}
	
	private AirControlInput AirControlInput
    {
        get;
        set;
    }
	
	private LemmingBaseBehavior LemmingBaseBehavior
	{
		get;
		set;
	}
	
	public float interpolationSpeed = 2.0f;
	public Color colorDown = Color.red;
	public Color colorUp = Color.green;
	public Color colorNeutral = Color.white;		
	
	public void Start ()
	{
		// Reading .material on the renderer gives this renderer its own material instance, so the
		// tint does not change other trails sharing the material.
		TrailRendererMaterial = GetComponent<TrailRenderer>().material;
		LemmingBaseBehavior = GetComponent<LemmingBaseBehavior>();
	}
	
	public void Update ()
	{
		if(AirControlInput == null)
		{
			AirControlInput = GetComponent<LemmingBaseBehavior>().AirControl.AirControlInput;
		}
		else
		{
			if(LemmingBaseBehavior.LemmingState == LemmingBaseBehavior.State.AIR
				|| LemmingBaseBehavior.LemmingState == LemmingBaseBehavior.State.LANDING_ROLL)
			{
				float leftAndRightInput = AirControlInput.GetSteering();
				Color targetColor = colorNeutral;
				
				// right
				if(leftAndRightInput > float.Epsilon)
				{
					targetColor = colorUp;
				}
				
				// temporary color var
				Color color = TrailRendererMaterial.GetColor("_TintColor");
				// The blend factor is interpolationSpeed times deltaTime. At 2.0 and 0.016 s it is
				// about 0.032, so each frame covers about 3% of the remaining gap, and the fade
				// depends on frame rate.
				Color trailColor = Color.Lerp(color, targetColor, interpolationSpeed * Time.deltaTime);
				TrailRendererMaterial.SetColor("_TintColor", trailColor);
			}
			else if(LemmingBaseBehavior.LemmingState == LemmingBaseBehavior.State.DEATH_SEQUENCE)
			{
				TrailRendererMaterial.SetColor("_TintColor", colorDown);
			}
		}
	}
}
