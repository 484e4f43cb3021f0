using System;
using System.Collections;
using Syvovio.Common;

// A reply signed by the server: its "Signature" field must equal MD5(DataString + Key), else State
// becomes StatusCryptoError.
public abstract class WSAbstractResponseSecure : WSAbstractResponse
{
	protected WSAbstractResponseSecure() : base(true)
	{
	}

	public abstract string Key { get; }

	// Canonical text of the parsed data, built by the subclass.
	public abstract string DataString { get; }

	string Signature { get; set; }

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		Signature = JSONTools.GetString(jsonHashtable, "Signature");
	}

	// Runs after the subclass has parsed and State was read from the reply.
	public override void OnResponseDeserialized(string rawResponse)
	{
		if (!HasSystemError() && !string.Equals(Signature, CryptoTools.MD5(DataString + Key), StringComparison.OrdinalIgnoreCase))
		{
			State = WSErrorCodes.StatusCryptoError;
			Message = "Signature mismatch";
		}
	}
}
