// Request LocaUpdate
public class WSRequestLocaUpdate : WSAbstractRequest
{
	/// <summary>
	/// The bool false concatenates as "False", so the query always ends with isDebugEndpoint=False.
	/// </summary>
	public WSRequestLocaUpdate(string languageId) : base(WebserverAction.RequestLocaUpdate, "/loca.php?languageId=" + languageId + "&isDebugEndpoint=" + false)
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
