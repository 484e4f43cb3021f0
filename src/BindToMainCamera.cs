/*
 * Keeps this object at the offset from the main camera that it had when Start ran, plus an
 * optional extra offset. Following can be paused, resumed, or ended after one more frame.
 */
using UnityEngine;

public class BindToMainCamera : MonoBehaviourCachedComponents
{
	private Vector3 difference;
	private Vector3 variableOffset;
	private bool stopAfterNextUpdate;
	private bool activated = true;
	
	// Use this for initialization
	public void Start () 
	{
		RecalculateDifference();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if(activated)
			transform.position = Camera.main.transform.localPosition + difference + variableOffset;
		// This check comes after the move, so a stop request still lets the current frame follow
		// the camera once before following is switched off.
		if(stopAfterNextUpdate)
		{
			stopAfterNextUpdate = false;
			activated = false;
		}
	}
	
	public void RecalculateDifference()
	{
		difference = transform.position - Camera.main.transform.localPosition;
	}
	
	public void SetVariableOffset(Vector3 variableOffset)
	{
		this.variableOffset = variableOffset;
	}
	
	public void StopAfterNextUpdate()
	{
		stopAfterNextUpdate = true;
	}
	
	public void Resume()
	{
		activated = true;
	}
	
	public void Pause()
	{
		activated = false;
	}
}
