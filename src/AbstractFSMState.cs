using System.Collections.Generic;
using UnityEngine;

// One state of an FSMSystem, with an optional scene controller and the UI panels shown while it is
// current. Each hook runs on the state first, then on its controller, then on its panels; entering
// runs the controller before the state.
public abstract class AbstractFSMState
{
	protected static readonly Logger log = new Logger(typeof(AbstractFSMState));

	public string StateName { get; private set; }
	public FSMSystem FsmSystem { get; private set; }
	public AbstractFSMStateController StateController { get; private set; }
	public float TimeInState { get; private set; }
	public bool IsCurrentlyInState { get { return FsmSystem != null && FsmSystem.CurrentState == this; } }

	internal List<AbstractPanelDeclarations> PanelDeclarations { get; private set; }

	protected AbstractFSMState(string stateName, AbstractFSMStateController stateController = null, AbstractPanelDeclarations panelDeclaration = null)
		: this(stateName, new List<AbstractPanelDeclarations> { panelDeclaration }, stateController)
	{
	}

	protected AbstractFSMState(string stateName, AbstractPanelDeclarations panelDeclaration)
		: this(stateName, null, panelDeclaration)
	{
	}

	protected AbstractFSMState(string stateName, List<AbstractPanelDeclarations> panelDeclarations, AbstractFSMStateController stateController = null)
	{
		StateName = stateName;
		StateController = stateController;
		// Missing panels (null) are dropped, so GetPanel and the hooks never see them.
		PanelDeclarations = panelDeclarations.FindAll(panel => panel != null);
	}

	public T GetPanel<T>() where T : AbstractPanelDeclarations
	{
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			if (panel is T)
			{
				return (T)panel;
			}
		}
		return null;
	}

	protected void ChangeState(string stateName, object onEnterParams = null)
	{
		FsmSystem.ChangeState(stateName, onEnterParams);
	}

	protected virtual void OnInitialize() { }
	protected virtual void OnEnter(object onEnterParams) { }
	protected virtual void OnLeave() { }
	protected virtual void OnUpdate() { }
	protected virtual void OnGUI() { }
	protected virtual void OnNGUIButton(GameObject sender) { }

	// Runs once, from FSMSystem.CreateFSM; a panel listed by several states is initialised once.
	internal void InitializeState(FSMSystem fsmSystem)
	{
		FsmSystem = fsmSystem;
		OnInitialize();
		if (StateController != null)
		{
			StateController.InitializeState(this);
		}
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			panel.InitializeState(this);
		}
	}

	internal void EnterState(object onEnterParams)
	{
		TimeInState = 0;
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			panel.State = this;
			panel.gameObject.SetActive(true);
		}
		if (StateController != null)
		{
			StateController.enabled = true;
			// A state without panels has its controller's object as its screen.
			if (PanelDeclarations.Count == 0) StateController.gameObject.SetActive(true);
			// The controller sets up the scene first (the launch places the lemming and seeds the
			// terrain), so that the state's OnEnter sees it.
			StateController.EnterState(onEnterParams);
		}
		OnEnter(onEnterParams);
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			panel.EnterState(onEnterParams);
		}
	}

	internal void LeaveState()
	{
		OnLeave();
		if (StateController != null)
		{
			StateController.LeaveState();
		}
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			panel.LeaveState();
		}
		HideState();
	}

	internal void HideState()
	{
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			panel.gameObject.SetActive(false);
		}
		if (StateController != null)
		{
			StateController.enabled = false;
			if (PanelDeclarations.Count == 0) StateController.gameObject.SetActive(false);
		}
	}

	// The hooks below stop as soon as a hook has changed to another state.
	internal void UpdateState()
	{
		TimeInState += Time.deltaTime;
		OnUpdate();
		if (IsCurrentlyInState && StateController != null)
		{
			StateController.UpdateState();
		}
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			if (IsCurrentlyInState)
			{
				panel.UpdateState();
			}
		}
	}

	internal void LateUpdateState()
	{
		if (StateController != null)
		{
			StateController.LateUpdateState();
		}
	}

	internal void GUIState()
	{
		OnGUI();
		if (IsCurrentlyInState && StateController != null)
		{
			StateController.GUIState();
		}
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			if (IsCurrentlyInState)
			{
				panel.GUIState();
			}
		}
	}

	internal void NGUIButtonState(GameObject sender)
	{
		OnNGUIButton(sender);
		if (IsCurrentlyInState && StateController != null)
		{
			StateController.NGUIButtonState(sender);
		}
		foreach (AbstractPanelDeclarations panel in PanelDeclarations)
		{
			if (IsCurrentlyInState)
			{
				panel.NGUIButtonState(sender);
			}
		}
	}
}
