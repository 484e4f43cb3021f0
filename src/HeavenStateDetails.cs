/*
 * A state-machine state whose initialize, enter, update, GUI and leave hooks all do nothing.
 */
using UnityEngine;


public class HeavenStateDetails : AbstractFSMState {

	public HeavenStateDetails( string stateName,	AbstractFSMStateController stateController = null) : base ( stateName, stateController ) {	}

	protected override void OnInitialize( ) {
	}
	protected override void OnEnter( object onEnterParams ) {
	}
	protected override void OnUpdate( ) {
	}
	protected override void OnGUI( ) {
	}
	protected override void OnLeave( ) {
	}

}
