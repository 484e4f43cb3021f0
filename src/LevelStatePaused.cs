/*
 * Pauses the level by setting the time scale to 0 on entry and restoring the saved value on leave,
 * and fills the missions panel with its start values. Its buttons resume the previous state, or
 * end the level and then either go to the main menu or ask the character to retry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelStatePaused : AbstractFSMState
{
    public LevelStatePaused(string stateName, params AbstractPanelDeclarations[] panelDeclarations)
        : base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations))
    {
    }

    private float TimeScaleBefore { get; set; }

	protected override void OnInitialize() 
	{
	}

	protected override void OnEnter(object onEnterParams) 
	{
        // The old scale is saved rather than assumed to be 1, so resuming restores whatever was
        // set before.
        TimeScaleBefore = Time.timeScale;
        Time.timeScale = 0.0f;

        PanelMissionsElements panelMissionsElements = GetPanel<PanelMissionsElements>();
        if (panelMissionsElements != null)
        {
            panelMissionsElements.FillPanelWithStartValues();
        }
    }

    protected override void OnLeave() 
	{
        Time.timeScale = TimeScaleBefore;
	}
	
	protected override void OnUpdate() 
	{
    }
	
	protected override void OnGUI() 
	{
    }

    protected override void OnNGUIButton(GameObject sender)
    {
        switch (sender.name)
        {
            case "button_resume":
                // Resume returns to whichever state was active before the pause.
                ChangeState(FsmSystem.PreviousStateName, null);
                break;

            case "button_tree":
                GameController.Instance.LevelController.OnMessageLevelFinished(false, true, false);
                ChangeState("LevelStateMenuMain", null);
                break;

            case "button_new_game":
                GameController.Instance.LevelController.OnMessageLevelFinished(false, true, false);
                GameController.Instance.LevelController.GameCharacter.OnButtonRetry(true);
                break;
        }
    }

}
