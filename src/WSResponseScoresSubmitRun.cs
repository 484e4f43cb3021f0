/*
 * Response to a run submission; it reads no fields from the JSON.
 */
using System.Collections;

public class WSResponseScoresSubmitRun : WSAbstractResponse
{
	public WSResponseScoresSubmitRun() : base(true)
	{
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
	}
}
