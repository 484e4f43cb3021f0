/*
 * Sets the localized menu and play button labels when the instructions state is entered, and
 * reacts to button presses by GameObject name.
 */
using UnityEngine;

public class SmashStateInstructionsController : AbstractFSMStateController
{
	public ScoreController scoreController;
	
	public UILabel			labelButtonMenu;
	public UILabel			labelButtonStart;
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		labelButtonMenu.text = Loca.Get("MiniGameMenu.Menu");
		labelButtonStart.text = Loca.Get("Button.Play");
	}

	protected override void OnLeave()
	{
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
			case "button_menu":
				LoadingScreen.LoadNextLevel("catapult_menu", false);
				break;
				
			case "button_start":
				// The score controller is started before switching to SmashStatePlaying, following
				// the same order as the retry button on the finished screen.
				scoreController.StartGame();
				ChangeState("SmashStatePlaying", null);
				break;
		}
	}
}
