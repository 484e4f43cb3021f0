using UnityEngine;

// A UI panel (a GameObject under the level UI camera) shown while one of its FSM states is current.
// Its buttons send their presses here (OnButton), and the FSM hands them to the current state.
public abstract class AbstractPanelDeclarations : MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(AbstractPanelDeclarations));

	// The state that entered this panel last; before that, the first state that lists it.
	public AbstractFSMState State { get; internal set; }

	private bool IsInitialized { get; set; }

	// Receiver of ButtonController.functionButtonUp ("OnButton").
	public void OnButton(GameObject sender)
	{
		if (State != null)
		{
			State.FsmSystem.OnNGUIButton(sender);
		}
	}

	protected void ChangeState(string stateName, object onEnterParams = null)
	{
		State.FsmSystem.ChangeState(stateName, onEnterParams);
	}

	protected virtual void OnInitialize() { }
	protected virtual void OnEnter(object onEnterParams) { }
	protected virtual void OnLeave() { }
	protected virtual void OnUpdate() { }
	protected virtual void OnGUICustom() { }
	protected virtual void OnNGUIButton(GameObject sender) { }

	internal void InitializeState(AbstractFSMState state)
	{
		if (!IsInitialized)
		{
			IsInitialized = true;
			State = state;
			OnInitialize();
		}
	}

	internal void EnterState(object onEnterParams) { OnEnter(onEnterParams); }
	internal void LeaveState() { OnLeave(); }
	internal void UpdateState() { OnUpdate(); }
	internal void GUIState() { OnGUICustom(); }
	internal void NGUIButtonState(GameObject sender) { OnNGUIButton(sender); }
}
