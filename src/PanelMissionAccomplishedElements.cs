/// <summary>
/// Exposes the mission-achieved widget for this panel and adds no behavior.
/// </summary>
public class PanelMissionAccomplishedElements : AbstractPanelDeclarations
{	
	public NGUIMissionAchievedWidget missionAchievedWidget;
}
