/*
 * Keeps the reply as raw text: the JSON hook does nothing, and OnResponseDeserialized stores the
 * whole string in RawResponse.
 */
using System.Collections;

public class WSResponseHighscores : WSAbstractResponse
{
    public WSResponseHighscores() : base(false)
    {
    }

    public string RawResponse { get; private set; }

    public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
    {
    }

    public override void OnResponseDeserialized(string rawResponse)
    {
        RawResponse = rawResponse;
    }
}
