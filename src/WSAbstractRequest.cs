using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public enum RequestType
{
	GET,
	POST
}

// A request to the web server. Url is the path plus query relative to the server's base URL (it
// starts with "/"). A POST sends the public properties declared on the concrete request as form
// fields.
public abstract class WSAbstractRequest
{
	protected WSAbstractRequest(WebserverAction action, string url, RequestType requestType = RequestType.GET)
	{
		Action = action;
		Url = url;
		RequestType = requestType;
	}

	public WebserverAction Action { get; private set; }

	public string Url { get; private set; }

	public RequestType RequestType { get; private set; }

	// With moreParameters the caller appends "name=value..." directly, so the separator is added
	// here.
	protected static string GetUrlPatternWithOptionalTable(string script, bool moreParameters = false)
	{
		if (DraroviaGlobals.useWebserviceDebugEndpoint)
		{
			return script + "?table=" + DraroviaGlobals.debugEndpointDatabase + (moreParameters ? "&" : "");
		}
		return script + (moreParameters ? "?" : "");
	}

	// Called by the client just before the request is sent.
	public abstract void UpdateParameters();

	// Built at send time: numbers with the invariant culture, bools as true/false, other objects
	// (lists) as JSON text.
	public WWWForm CreateForm()
	{
		WWWForm form = new WWWForm();
		foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			form.AddField(property.Name, FormValue(property.GetValue(this, null)));
		}
		return form;
	}

	static string FormValue(object value)
	{
		if (value == null)
		{
			return string.Empty;
		}
		if (value is string)
		{
			return (string)value;
		}
		if (value is bool)
		{
			return (bool)value ? "true" : "false";
		}
		if (value is IFormattable)
		{
			return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
		}
		StringBuilder json = new StringBuilder();
		new JsonFx.Json.JsonWriter(json).Write(value);
		return json.ToString();
	}
}
