/*
 * Nearly pauses a level for a tutorial by setting the time scale to 0.01, and restores the old
 * scale on leave. Because game time is slowed, timing uses real time: the state returns to the
 * previous state on its own after 3.5 s.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelStateTutorialPaused : AbstractFSMState
{
	private const float minTimeInState = 0.75f;
	private const float timeTilLeaveTutorial = 3.5f;
	
	#region Computed properties
	private float TimeScaleBefore
	{
		get;
		set;
	}
	
	private float TimeAtStateEntered
	{
		get;
		set;
	}
	#endregion

	#region FSM
	public LevelStateTutorialPaused(string stateName, params AbstractPanelDeclarations[] panelDeclarations)
		: base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations))

	{
	}
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		this.TimeScaleBefore = Time.timeScale;
		Time.timeScale = 0.01f;
		
		this.TimeAtStateEntered = Time.realtimeSinceStartup;
	}
	
	protected override void OnUpdate()
	{
		// leave this mode without player activity once some time has passed
		if (Time.realtimeSinceStartup > this.TimeAtStateEntered + timeTilLeaveTutorial)
		{
			this.ChangeState(FsmSystem.PreviousStateName);
		}
	}

	protected override void OnLeave()
	{
		Time.timeScale = this.TimeScaleBefore;
	}
	#endregion

	#region NGUI
	protected override void OnNGUIButton(GameObject sender)
	{
		switch (sender.name)
		{
		case "button_resume":
			// Presses in the first 0.75 s of real time are ignored, and the 3.5 s timeout still
			// applies.
			if (Time.realtimeSinceStartup > this.TimeAtStateEntered + minTimeInState)
			{
				this.ChangeState(FsmSystem.PreviousStateName);
			}
			break;
		}
	}
	#endregion
}
