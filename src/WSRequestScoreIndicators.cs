// Get score indicators
public class WSRequestScoreIndicators : WSAbstractRequest
{
	/// <summary>
	/// Sends a GET whose URL is only the pattern returned for the indicators path.
	/// </summary>
	public WSRequestScoreIndicators() : base(WebserverAction.RequestScoreIndicators, GetUrlPatternWithOptionalTable("/scores_indicators_get.php"), RequestType.GET)
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
