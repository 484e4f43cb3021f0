/*
 * Shows frames per second in the attached GUIText, computed from Unity's smoothed frame time and
 * refreshed about every 0.2 seconds, only while debug controls are enabled.
 */
using UnityEngine;

public class FPSCounterCS : MonoBehaviour
{
	private const float displayInterval = 0.20f;
	
	public float fps;
	private float lastDisplay;
	
	private GUIText GuiText {
		get;
		set;
	}
	
	public void Start()
	{
		this.GuiText = this.guiText;
	}
	
	public void Update()
	{
		if (DraroviaGlobals.enableDebugControls) {
			// For example, a smoothDeltaTime of 0.025 gives 40 fps.
			this.fps = 1 / Time.smoothDeltaTime;
			this.lastDisplay += Time.deltaTime;
			if (this.lastDisplay > FPSCounterCS.displayInterval) {
				this.GuiText.text = this.fps.ToString("#,##0.0");
				this.lastDisplay = 0;
			}
		}
	}
}
