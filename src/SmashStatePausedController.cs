/*
 * Shows the instructions panel while paused, with its start button hidden, and hides the panel
 * again on leave. The resume button unpauses the score controller and returns to
 * SmashStatePlaying.
 */
using UnityEngine;

public class SmashStatePausedController : AbstractFSMStateController
{
	public ScoreController scoreController;
	
	public UIPanel panelInstructions;
	public ButtonController	buttonInstructionsStart;
	
	public UILabel			labelButtonResume;
		
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		panelInstructions.gameObject.SetActive(true);
		buttonInstructionsStart.gameObject.SetActive(false);
		
		labelButtonResume.text = Loca.Get("MiniGameMenu.Resume");
	}
	
	protected override void OnLeave()
	{
		panelInstructions.gameObject.SetActive(false);
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnLateUpdate()
	{
	}
	
	public void OnButton(GameObject sender)
	{
		if(sender == null)
		{
			return;
		}
	
		switch(sender.name)
		{
			case "button_resume":
				// Unpausing comes before the state change, the reverse of the pause step in the
				// playing controller.
				scoreController.SetPaused(false);
				ChangeState("SmashStatePlaying", null);
				break;
		}
	}
}
