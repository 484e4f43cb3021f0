// Submit score
public class WSRequestSubmitScore : WSAbstractRequest
{
	/// <summary>
	/// The parameters string is appended verbatim after the path, so it must carry its own query
	/// separator.
	/// </summary>
	public WSRequestSubmitScore(string parameters) : base(WebserverAction.RequestSubmitScore, "/addscore.php" + parameters)
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
