/*
 * Holds one news item; InitializeFromJSONHashtable copies the id, title and text strings from the
 * JSON keys of the same names.
 */
using System.Collections;

public class WSResponseGameNews : WSAbstractResponse
{
	public WSResponseGameNews() : base(true)
	{
	}

	public string NewsId
	{
		get;
		set;
	}
	
	public string NewsTitle
	{
		get;
		set;
	}
	
	public string NewsText
	{
		get;
		set;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		NewsId = JSONTools.GetString(jsonHashtable, "NewsId");
		NewsTitle = JSONTools.GetString(jsonHashtable, "NewsTitle");
		NewsText = JSONTools.GetString(jsonHashtable, "NewsText");
	}
}
