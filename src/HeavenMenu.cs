/*
 * On Start, sets up the heaven screen's state machine from two states, main and details, each
 * wrapping its inspector-assigned controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeavenMenu: MonoBehaviour
{
	public GameObject lemming;
	public GameObject wholeLemming;
	
	private FSMSystem FsmSystem {
		get;
		set;
	}

	private float waitTimeUntilNextLemmingTouch;
	private float waitTimeUntilNextLemmingTouchBase;
	
	public GameObject musicObject;
	private int framesSinceLoading;
	
	#region references
	
	public HeavenStateMainController heavenStateMainController;
	public HeavenStateDetailsController heavenStateDetailsController;
	
	#endregion
	
	public void Start()
	{
		List<AbstractFSMState> states = new List<AbstractFSMState>();
		// State names are plain strings, as with "LevelStateTutorialPaused" in TutorialManager;
		// renaming one here requires matching every transition that names it.
		states.Add(new HeavenStateMain("HeavenStateMain", this.heavenStateMainController));
		states.Add(new HeavenStateDetails("HeavenStateDetails", this.heavenStateDetailsController));
		
		this.FsmSystem = FSMSystem.CreateFSM("heaven_state", states, string.Empty);
	}
}
