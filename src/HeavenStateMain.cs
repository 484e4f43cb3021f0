using UnityEngine;

// Main state of the heaven menu; like HeavenStateDetails every hook is empty.
public class HeavenStateMain : AbstractFSMState {

	public HeavenStateMain( string stateName, AbstractFSMStateController stateController = null) : base ( stateName, stateController ) {	}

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
