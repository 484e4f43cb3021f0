using System.Collections;

// A reply of the web server. State 0 is success; 1000 or more (WSErrorCodes) sends the reply to the
// handler's error side.
public abstract class WSAbstractResponse
{
	// isJson false: the reply text is not decoded, only handed to OnResponseDeserialized.
	protected WSAbstractResponse(bool isJson)
	{
		IsJson = isJson;
		Message = string.Empty;
	}

	public bool IsJson { get; private set; }

	public int State { get; set; }

	public string Message { get; set; }

	public bool HasSystemError()
	{
		return State >= WSErrorCodes.StatusSystemError;
	}

	// Lets the response alter the raw text before it is decoded.
	public virtual string BeforeResponseDeserialized(string rawResponse)
	{
		return rawResponse;
	}

	// Called after decoding (also when decoding failed) with the text that was decoded.
	public virtual void OnResponseDeserialized(string rawResponse)
	{
	}

	// Only called when the reply decoded to a Hashtable; State and Message are read from it
	// afterwards.
	public abstract void InitializeFromJSONHashtable(Hashtable jsonHashtable);
}
