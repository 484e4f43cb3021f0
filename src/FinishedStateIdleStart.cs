/*
 * A state that only logs its entry. It never changes state itself, so the machine stays in it
 * until something else does.
 */
using UnityEngine;

public class FinishedStateIdleStart : AbstractFSMState
{
	#region FSM
	public FinishedStateIdleStart(string stateName) : base(stateName)
	{
	}
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		AbstractFSMState.log.InfoJG("FinishedStateIdleStart.OnEnter()");
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnLeave()
	{
	}
	#endregion
}
