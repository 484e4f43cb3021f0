/*
 * Response to a ghost submission; it reads no fields from the JSON.
 */
using System.Collections;

public class WSResponseScoresSubmitGhost : WSAbstractResponse
{
	public WSResponseScoresSubmitGhost() : base(true)
	{
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
	}
}
