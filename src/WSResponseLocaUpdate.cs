/*
 * Reads a language update, copying LanguageId, Version and Url from the JSON keys of the same
 * names; ToString joins all three into one line, e.g. "LanguageId = de, Version = 3, Url = ...".
 */
using System.Collections;

public class WSResponseLocaUpdate : WSAbstractResponse
{
	public WSResponseLocaUpdate() : base(true)
	{
	}

	public string LanguageId
	{
		get;
		set;
	}
	
	public int Version
	{
		get;
		set;
	}
	
	public string Url
	{
		get;
		set;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		LanguageId = JSONTools.GetString(jsonHashtable, "LanguageId");
		Version = JSONTools.GetInt(jsonHashtable, "Version");
		Url = JSONTools.GetString(jsonHashtable, "Url");
	}
	
	public override string ToString()
	{
		return "LanguageId = " + LanguageId + ", Version = " + Version.ToString() + ", Url = " + Url;
	}
}
