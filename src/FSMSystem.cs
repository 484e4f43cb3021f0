using System.Collections.Generic;
using UnityEngine;

// A state machine that drives itself: CreateFSM puts it on a new GameObject named after it, and its
// Update, LateUpdate and OnGUI run the current state (then its controller and panels). The first
// state is entered on the first Update, so the creator can finish its setup first.
public class FSMSystem : MonoBehaviour
{
	private static readonly Logger log = new Logger(typeof(FSMSystem));

	private List<AbstractFSMState> States { get; set; }
	private string InitialStateName { get; set; }
	internal AbstractFSMState CurrentState { get; private set; }

	// Changes asked for while a change runs (from OnLeave or OnEnter) wait here and follow in
	// order.
	private Queue<KeyValuePair<AbstractFSMState, object>> PendingChanges { get; set; }
	private bool IsChangingState { get; set; }

	public string CurrentStateName { get; private set; }
	public string PreviousStateName { get; private set; }

	// initialStateName empty: the first state of the list.
	public static FSMSystem CreateFSM(string name, List<AbstractFSMState> states, string initialStateName = "")
	{
		FSMSystem fsmSystem = new GameObject(name).AddComponent<FSMSystem>();
		fsmSystem.States = states;
		fsmSystem.InitialStateName = string.IsNullOrEmpty(initialStateName) ? states[0].StateName : initialStateName;
		fsmSystem.PendingChanges = new Queue<KeyValuePair<AbstractFSMState, object>>();
		fsmSystem.CurrentStateName = string.Empty;
		fsmSystem.PreviousStateName = string.Empty;

		foreach (AbstractFSMState state in states)
		{
			state.InitializeState(fsmSystem);
		}
		// Nothing is shown before the first state is entered.
		foreach (AbstractFSMState state in states)
		{
			state.HideState();
		}
		return fsmSystem;
	}

	public void ChangeState(string stateName, object onEnterParams = null)
	{
		AbstractFSMState state = States.Find(s => s.StateName == stateName);
		if (state == null)
		{
			log.Error(Logger.User.Fendario, "Unknown state '" + stateName + "' in " + name);
			return;
		}

		PendingChanges.Enqueue(new KeyValuePair<AbstractFSMState, object>(state, onEnterParams));
		if (IsChangingState)
		{
			return;
		}

		IsChangingState = true;
		try
		{
			while (PendingChanges.Count > 0)
			{
				KeyValuePair<AbstractFSMState, object> change = PendingChanges.Dequeue();
				if (CurrentState != null)
				{
					CurrentState.LeaveState();
				}
				PreviousStateName = CurrentStateName;
				CurrentState = change.Key;
				CurrentStateName = change.Key.StateName;
				change.Key.EnterState(change.Value);
			}
		}
		finally
		{
			IsChangingState = false;
		}
	}

	// Does nothing in the last state of the list.
	public void ChangeStateToNextInList(object onEnterParams = null)
	{
		int index = States.IndexOf(CurrentState);
		if (index + 1 < States.Count)
		{
			ChangeState(States[index + 1].StateName, onEnterParams);
		}
	}

	public AbstractFSMStateController GetStateController(string stateName)
	{
		AbstractFSMState state = States.Find(s => s.StateName == stateName);
		return state != null ? state.StateController : null;
	}

	// A button press from one of the panels: goes to the current state, its controller and panels.
	internal void OnNGUIButton(GameObject sender)
	{
		if (CurrentState != null)
		{
			CurrentState.NGUIButtonState(sender);
		}
	}

	public void Update()
	{
		if (CurrentState == null)
		{
			ChangeState(InitialStateName);
		}
		else
		{
			CurrentState.UpdateState();
		}
	}

	public void LateUpdate()
	{
		if (CurrentState != null)
		{
			CurrentState.LateUpdateState();
		}
	}

	public void OnGUI()
	{
		if (CurrentState != null)
		{
			CurrentState.GUIState();
		}
	}
}
