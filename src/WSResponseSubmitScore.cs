using System.Collections;

// Response that is the result of submitting a score
public class WSResponseSubmitScore : WSAbstractResponse
{
	// Construct a score response
	public WSResponseSubmitScore() : base(true)
	{
	}

	/// <summary>
	/// Nothing is read from the body into this class.
	/// </summary>
	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
	}
}
