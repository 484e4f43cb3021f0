/*
 * State for the flight phase of a level. On entry it finds the character's trail renderer, and
 * while running it switches the trail off once the character is burning or poisoned. The pause
 * button sends it to LevelStatePaused.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelStateFlight : AbstractFSMState
{
    private const float timeScaleUpdateIntervalSeconds = 2f;
    /// <summary>
    /// Neither this nor the time-scale interval is used.
    /// </summary>
    private static Dictionary<string, int> velocities;

    public LevelStateFlight(string stateName, AbstractFSMStateController stateController, params AbstractPanelDeclarations[] panelDeclarations) 
        : base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations), stateController)
    {
	}

    private LevelStateFlightController LevelStateFlightController { get; set; }

    private LemmingBaseBehavior GameCharacter { get; set; }
    private TrailRenderer LemmingTrailRenderer { get; set; }

    protected override void OnInitialize() {
        // The cast gives null if the assigned controller is of another type.
        LevelStateFlightController = StateController as LevelStateFlightController;
    }

    protected override void OnEnter(System.Object onEnterParams)
    {
        GameCharacter = GameController.Instance.LevelController.GameCharacter;
        // The trail is looked up again on each entry, so a new character instance is picked up.
        LemmingTrailRenderer = GameCharacter.GetComponentInChildren<TrailRenderer>();
    }

    protected override void OnUpdate()
    {
        // The trail is only ever switched off here; nothing in this state turns it back on.
        if (LemmingTrailRenderer != null && LemmingTrailRenderer.enabled) {
            if (GameCharacter.IsBurning || GameCharacter.IsPoisoned) {
                LemmingTrailRenderer.enabled = false;
            }
        }
    }

    protected override void OnGUI()
    {
    }


    protected override void OnLeave()
    {
    }

    protected override void OnNGUIButton(GameObject sender)
    {
        // Only button_pause is handled; any other sender name is ignored.
        switch (sender.name)
        {
            case "button_pause":
                ChangeState("LevelStatePaused", null);
                break;
        }
    }
}
