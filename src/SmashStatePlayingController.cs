/*
 * On every update while playing, shows the time left and the score from the score controller, and
 * moves to SmashStateFinished once the game is over. The pause button pauses the score controller
 * and switches to SmashStatePaused.
 */
using UnityEngine;

public class SmashStatePlayingController : AbstractFSMStateController
{
	public ScoreController scoreController;
	
	public UILabel			labelTimeLeft;
	public UILabel			labelScore;
	public UILabel 			labelButtonPause;
	
	protected override void OnInitialize()
	{
	}
	
	protected override void OnEnter(object onEnterParams)
	{
		labelButtonPause.text = Loca.Get("MiniGameMenu.Pause");
	}
	
	protected override void OnLeave()
	{
	}
	
	protected override void OnUpdate()
	{
		// Minutes and seconds of the rounded time left: 42 shows "00:42" and 125 shows "02:05".
		int secondsLeft = Mathf.RoundToInt(scoreController.CurrentSessionTime);
		labelTimeLeft.text = string.Format("{0:00}:{1:00}", secondsLeft / 60, secondsLeft % 60);
		labelScore.text = scoreController.Score.ToString();
		
		// Checked after the labels are written, so the last frame's time and score are shown
		// before the finished state takes over.
		if(scoreController.IsGameOver())
		{
			ChangeState("SmashStateFinished", null);
		}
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
			case "button_pause":
				scoreController.SetPaused(true);
				ChangeState("SmashStatePaused", null);
				break;
		}
	}
}
