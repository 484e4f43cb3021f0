/*
 * A highscores view state with no enter or leave work; its only behaviour is sending the back
 * button to the previously active state.
 */
using UnityEngine;

public class LevelStateViewHighscores : AbstractFSMState
{
	public LevelStateViewHighscores(string stateName, AbstractPanelDeclarations panelDeclaration) : base(stateName, panelDeclaration)
	{
	}

	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
	}

	protected override void OnLeave()
	{
	}

	protected override void OnNGUIButton(GameObject sender)
	{
		switch (sender.name)
		{
			case "button_back":
				// Returns to whichever state came before, not a fixed one.
				ChangeState(FsmSystem.PreviousStateName, null);
				break;
		}
	}
}
