/*
 * Placeholder reward box state. With debug controls on, it shows a note and a skip button, and the
 * Back button also moves to LevelStateFinished; leaving the state uploads stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelStateRewardBoxes : AbstractFSMState
{
    public LevelStateRewardBoxes(string stateName, params AbstractPanelDeclarations[] panelDeclarations)
        : base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations))
    {
	}

	protected override void OnInitialize() 
	{
        // Subscribed once; the handler checks IsCurrentlyInState because it is also called while
        // other states run.
        GameController.Instance.MenuButtonInput.OnButtonDown += MenuButtonInput_OnButtonDown;
	}

	protected override void OnEnter(object onEnterParams) 
	{
    }

    protected override void OnLeave()
    {
        // Stats are uploaded with true here, while LevelStateSubmitData passes false.
        GameStatsManager.Instance.UploadStats(true);
    }

    protected override void OnGUI()
	{
        if (DraroviaGlobals.enableDebugControls)
        {
            GUILayout.Label ("REWARD BOXES STATE. Not yet implemented. Press back button to continue.");

            if (GUILayout.Button("SKIP (A)", GUILayout.Height(60)))
            {
                ChangeState("LevelStateFinished", null);
            }
        }
	}

    private void MenuButtonInput_OnButtonDown(AbstractMenuButtonInput.MenuInputAction inputAction)
    {
        if (DraroviaGlobals.enableDebugControls && IsCurrentlyInState && inputAction == AbstractMenuButtonInput.MenuInputAction.Back)
        {
            ChangeState("LevelStateFinished", null);
        }
    }
}
