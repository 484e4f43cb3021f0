/*
 * Response to a stats upload; it reads no fields from the JSON.
 */
using System.Collections;

public class WSResponseGameStatsUpload : WSAbstractResponse
{
	public WSResponseGameStatsUpload() : base(true)
	{
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
	}
}
