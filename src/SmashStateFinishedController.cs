/*
 * Fills the finished screen with localized button texts and the final score when the state is
 * entered. Its buttons are handled by GameObject name: menu loads the catapult_menu scene, retry
 * restarts the score controller and returns to playing, and facebook only logs an error.
 */
using UnityEngine;

public class SmashStateFinishedController : AbstractFSMStateController
{
	public ScoreController scoreController;
	
	public UILabel			labelButtonMenu;
	public UILabel			labelButtonRetry;
	public UILabel			labelButtonFacebook;
	public UILabel 			labelScore;
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		labelButtonMenu.text = Loca.Get("MiniGameMenu.Menu");
		labelButtonRetry.text = Loca.Get("MiniGameMenu.Retry");
		labelButtonFacebook.text = Loca.Get("Button.FacebookIt");
		
		labelScore.text = scoreController.Score.ToString();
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
	
		// Dispatch goes by the sender's GameObject name, so a button renamed in the scene no
		// longer matches its case; unmatched names do nothing.
		switch(sender.name)
		{
			case "button_menu":
				LoadingScreen.LoadNextLevel("catapult_menu", false);
				break;
				
			case "button_retry":
				scoreController.StartGame();
				ChangeState("SmashStatePlaying", null);
				break;
				
			case "button_facebook":
				log.Error(Logger.User.Welvetro, "Facebook not implemented");
				break;
		}
	}
}
