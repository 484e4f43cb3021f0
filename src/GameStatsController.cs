/// <summary>
/// Passes each reported game event to every subscribed handler; with no subscribers, ReportEvent
/// does nothing.
/// </summary>
public class GameStatsController {

	public delegate void GameEventReported(AbstractGameEvent gameEvent);
	public event GameEventReported OnGameEventReported;

	public void ReportEvent(AbstractGameEvent gameEvent) {
		if (OnGameEventReported != null) {
			OnGameEventReported(gameEvent);
		}	
	}
}
