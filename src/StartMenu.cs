/*
 * Builds the mini-game's state machine when the object starts. It puts four states in a list, each
 * built with its name and the matching controller field on this component. FSMSystem.CreateFSM
 * turns the list into a machine named smash_state, which is kept in FsmSystem. CreateFSM receives
 * the states in list order.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {

	public ScoreController scoreController;
	public SmashStateInstructionsController smashStateInstructionsController;
	public SmashStatePlayingController smashStatePlayingController;
	public SmashStateFinishedController smashStateFinishedController;
	public SmashStatePausedController smashStatePausedController;

	private FSMSystem FsmSystem
	{
		get;
		set;
	}
		
	// Use this for initialization
	public void Start () {
		var allFSMStates  = new System.Collections.Generic.List<AbstractFSMState>();
		
		allFSMStates.Add(new SmashStateInstructions("SmashStateInstructions", this.smashStateInstructionsController));
		allFSMStates.Add(new SmashStatePlaying("SmashStatePlaying", this.smashStatePlayingController));
		allFSMStates.Add(new SmashStateFinished("SmashStateFinished", this.smashStateFinishedController));
		allFSMStates.Add(new SmashStatePaused("SmashStatePaused", this.smashStatePausedController));
		
		FsmSystem = FSMSystem.CreateFSM("smash_state", allFSMStates);
	}
}
