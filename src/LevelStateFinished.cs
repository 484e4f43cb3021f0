/*
 * State for a finished level: it only hands its name and panel declarations to AbstractFSMState,
 * and every lifecycle hook is left empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelStateFinished : AbstractFSMState
{
    public LevelStateFinished(string stateName, params AbstractPanelDeclarations[] panelDeclarations) 
        : base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations))
    {
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnEnter(System.Object onEnterParams)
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
