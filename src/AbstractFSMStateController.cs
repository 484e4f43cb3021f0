using UnityEngine;

// Scene-side part of one FSM state. Its FSMSystem keeps it enabled only while the state is current
// and calls the hooks after the state's own.
public abstract class AbstractFSMStateController : MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(AbstractFSMStateController));

	public AbstractFSMState State { get; private set; }
	public FSMSystem FsmSystem { get { return State.FsmSystem; } }

	// The first panel the state lists, or null.
	public AbstractPanelDeclarations PrimaryPanelDeclarations
	{
		get { return State.PanelDeclarations.Count > 0 ? State.PanelDeclarations[0] : null; }
	}

	// Kept by the subclass itself.
	protected float TimeInState { get; set; }

	protected void ChangeState(string stateName, object onEnterParams = null)
	{
		FsmSystem.ChangeState(stateName, onEnterParams);
	}

	protected virtual void OnInitialize() { }
	protected virtual void OnEnter(object onEnterParams) { }
	protected virtual void OnLeave() { }
	protected virtual void OnUpdate() { }
	protected virtual void OnLateUpdate() { }
	protected virtual void OnGUICustom() { }
	protected virtual void OnNGUIButton(GameObject sender) { }

	internal void InitializeState(AbstractFSMState state)
	{
		State = state;
		OnInitialize();
	}

	internal void EnterState(object onEnterParams) { OnEnter(onEnterParams); }
	internal void LeaveState() { OnLeave(); }
	internal void UpdateState() { OnUpdate(); }
	internal void LateUpdateState() { OnLateUpdate(); }
	internal void GUIState() { OnGUICustom(); }
	internal void NGUIButtonState(GameObject sender) { OnNGUIButton(sender); }
}
