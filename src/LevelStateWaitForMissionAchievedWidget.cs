/*
 * Holds the level in this state while the mission-accomplished widget shows achievements. Each
 * OnUpdate call polls the widget, and once it stops showing, the state changes to
 * "LevelStateFinished".
 */
using Common;
using UnityEngine;

public class LevelStateWaitForMissionAchievedWidget : AbstractFSMState
{
	public LevelStateWaitForMissionAchievedWidget(string stateName, AbstractPanelDeclarations panelDeclaration) : base(stateName, panelDeclaration)
	{
	}

	private PanelMissionAccomplishedElements PanelMissionAccomplishedElements { get; set; }

	protected override void OnInitialize()
	{
		// OnUpdate reads this panel, so OnInitialize must run first.
		PanelMissionAccomplishedElements = GetPanel<PanelMissionAccomplishedElements>();
	}

	protected override void OnEnter(System.Object onEnterParams)
	{
	}

	protected override void OnLeave()
	{
		// Runs on any exit from this state, whatever the next state is.
		GameController.Instance.LevelController.SwitchToMenu();
	}

	protected override void OnUpdate()
	{
		// Also true when there were no achievements, so the state moves on at once.
		if (!PanelMissionAccomplishedElements.missionAchievedWidget.IsShowingAchievements)
		{
			log.Debug(Logger.User.Welvetro, "No achievements to display, switching to LevelStateFinished");
			ChangeState("LevelStateFinished", null);
		}
	}
}
