/*
 * An FSM state whose hooks all do nothing; the constructor hands the name and an optional
 * controller to the base, with null as the third argument.
 */
using UnityEngine;

public class SmashStateInstructions : AbstractFSMState
{
	public SmashStateInstructions(string stateName, AbstractFSMStateController stateController = null) : base(stateName, stateController, null)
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
}
