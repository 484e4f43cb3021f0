/*
 * A state whose hooks all do nothing. The constructor passes its name and optional controller,
 * null by default, to the base class.
 */
using UnityEngine;

public class SmashStateFinished : AbstractFSMState
{
	#region FSM
	public SmashStateFinished (string stateName, AbstractFSMStateController stateController = null) : base(stateName, stateController)
	{
	}
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnGUI()
	{
	}

	protected override void OnLeave()
	{
	}
	#endregion
}
