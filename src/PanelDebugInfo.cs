/*
 * Shows a debug readout of frame rate and the character's velocity, active only when debug
 * controls are enabled. Update sums per-frame rates and averages them once every updateInterval
 * seconds; timeleft starts at 0, so the first frame writes a value at once. Velocity is read from
 * the character's rigidbody every frame.
 */
using UnityEngine;

public class PanelDebugInfo : AbstractPanelDeclarations
{
	public UILabel labelFPS;
	public UILabel labelLemmingVelocity;
	public float updateInterval = 0.5f;
	
	private float accum = 0;
    private int frames = 0;
    private float timeleft; 
    
    protected override void OnEnter(object onEnterParams)
	{
    	gameObject.SetActive(DraroviaGlobals.enableDebugControls);
		enabled = DraroviaGlobals.enableDebugControls;
	}
    
    public void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by time scale; e.g. time scale 1 and deltaTime 0.02 add
		// 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		      
		// Interval ended - update fps label
		if(timeleft <= 0.0)
		{
            float fps = accum/frames;
            labelFPS.text = string.Format("{0:F1}",fps);

		    timeleft = updateInterval;
		    accum = 0.0f;
		    frames = 0;
		}
		
		// update lemming velocities
		if (GameController.Instance != null && GameController.Instance.LevelController.GameCharacter != null)
		{
			// While forward boost is active, dashes replace the numbers.
			if (GameController.Instance.LevelController.IsForwardBoostActive == false)
			{
				Vector3 v = GameController.Instance.LevelController.GameCharacter.RBody.velocity;
				labelLemmingVelocity.text = "vel: " + Mathf.RoundToInt(v.magnitude).ToString() + " m/s";
				labelLemmingVelocity.text += "\n" + "vX: " + Mathf.RoundToInt(v.x).ToString();
				labelLemmingVelocity.text += "\n" + "vY: " + Mathf.RoundToInt(v.y).ToString();
			}
			else
			{
				labelLemmingVelocity.text = "vel: -- m/s\n--\n--";
			}
		}
	}
}
