/*
 * Sends each request from one lazily made object. SendRequest refreshes the request, builds its
 * URL and POST form, and starts a coroutine that polls the WWW each frame until it is done or
 * REQUEST_TIMEOUT passes. The first matching case then fills a new ResponseType: timeout,
 * transport error, HTML page, or the reply decoded through Deserialize's hooks. For a decoded
 * reply, HasSystemError picks the handler side.
 */
using System;
using System.Collections;
using UnityEngine;

// Sends requests to the game's web server, one coroutine per request. The handler is called exactly
// once, on a later frame; failures arrive at OnWebserviceError as a response of the same type with
// its error state set.
public class Webservices : MonoBehaviour, IWebserviceClient
{
	/// <summary>
	/// Seconds of real time, so a lowered Time.timeScale does not stretch it.
	/// </summary>
	const float REQUEST_TIMEOUT = 15.0f;
	static readonly Logger log = new Logger(typeof(Webservices));
	static Webservices instance = null;
	static string serverBaseUrl = null;

	public static Webservices Instance
	{
		get
		{
			if (instance == null)
			{
				log.Info(Logger.User.Webservice, "Loading webservices...");
				var go = new GameObject("webservices");
				// Kept across scene loads so running requests are not stopped by a scene change.
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Webservices>();
			}
			return instance;
		}
	}

	// Without trailing "/". Unless set, taken from the environment variable WEBSERVICES_BASE_URL.
	public static string ServerBaseUrl
	{
		get
		{
			string url = serverBaseUrl ?? Environment.GetEnvironmentVariable("WEBSERVICES_BASE_URL");
			return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:8085" : url).TrimEnd('/');
		}
		set { serverBaseUrl = value; }
	}

	public void SendRequest<ResponseType>(WSAbstractRequest request, IWebserviceResponseHandler<ResponseType> responseHandler)
		where ResponseType : WSAbstractResponse, new()
	{
		request.UpdateParameters();
		string url = ServerBaseUrl + request.Url;
		// The form is built now, so later changes to the request's values (lists) are not sent.
		WWWForm form = request.RequestType == RequestType.POST ? request.CreateForm() : null;
		log.Debug(Logger.User.Webservice, "Sending " + request.RequestType + " request " + request.Action + " to server: " + url);
		StartCoroutine(SendRequestCoroutine(url, form, responseHandler));
	}

	IEnumerator SendRequestCoroutine<ResponseType>(string url, WWWForm form, IWebserviceResponseHandler<ResponseType> responseHandler)
		where ResponseType : WSAbstractResponse, new()
	{
		WWW www = form == null ? new WWW(url) : new WWW(url, form);
		float startTime = Time.realtimeSinceStartup;
		bool timedOut = false;
		do
		{
			yield return null;
			timedOut = !www.isDone && Time.realtimeSinceStartup - startTime > REQUEST_TIMEOUT;
		}
		while (!www.isDone && !timedOut);

		ResponseType response = new ResponseType();
		bool failed = true;
		if (timedOut)
		{
			response.State = WSErrorCodes.RequestTimedOut;
			response.Message = WSErrorCodes.FAKE_RESPONSE_REQUEST_TIMED_OUT;
		}
		else if (www.error != null)
		{
			response.State = WSErrorCodes.UnknownError;
			response.Message = www.error;
		}
		else if (IsHtml(www.text))
		{
			response.State = WSErrorCodes.StatusSystemError;
			response.Message = "HTML reply: " + www.text;
		}
		else
		{
			try
			{
				Deserialize(response, www.text);
			}
			catch (Exception e)
			{
				// Any exception from decoding ends as StatusSystemError on the error side. This
				// includes one from a subclass's InitializeFromJSONHashtable and one from a
				// non-numeric State.
				log.Error(Logger.User.Webservice, "Parsing the reply to " + url + " failed: " + e);
				response.State = WSErrorCodes.StatusSystemError;
				response.Message = e.Message;
			}
			// Only this branch can reach the success side, and it does so for any State below
			// StatusSystemError, nonzero ones included. The timeout, transport and HTML branches
			// keep failed true whatever State they set.
			failed = response.HasSystemError();
		}
		www.Dispose();

		if (failed)
		{
			log.Error(Logger.User.Webservice, "Request " + url + " failed: " + response.State + " " + response.Message);
			responseHandler.OnWebserviceError(response);
		}
		else
		{
			responseHandler.OnWebserviceResponse(response);
		}
	}

	static void Deserialize(WSAbstractResponse response, string rawResponse)
	{
		if (response.IsJson)
		{
			try
			{
				// If this hook throws, the error is logged and the unaltered text is decoded.
				rawResponse = response.BeforeResponseDeserialized(rawResponse);
			}
			catch (Exception e)
			{
				log.Error(Logger.User.Webservice, "BeforeResponseDeserialized caused an exception: " + e);
			}

			// A reply that is valid JSON but not an object also fails the cast and becomes a
			// system error.
			var hash = MiniJSON.jsonDecode(rawResponse) as Hashtable;
			if (hash != null)
			{
				// The subclass reads first. A State or Message key in the reply then overwrites
				// what it set, and a non-string Message becomes null.
				response.InitializeFromJSONHashtable(hash);
				if (hash.ContainsKey("State"))
				{
					response.State = Convert.ToInt32(hash["State"]);
				}
				if (hash.ContainsKey("Message"))
				{
					response.Message = hash["Message"] as string;
				}
			}
			else
			{
				response.State = WSErrorCodes.StatusSystemError;
				response.Message = "Could not decode json: " + rawResponse;
			}
		}
		// Reached even after a failed decode or for non-JSON replies, with the text as altered by
		// BeforeResponseDeserialized.
		response.OnResponseDeserialized(rawResponse);
	}

	static bool IsHtml(string rawResponse)
	{
		// Leading whitespace and letter case are ignored, so " <!DOCTYPE HTML>" counts; a null
		// reply counts as empty.
		string start = (rawResponse ?? string.Empty).TrimStart().ToLowerInvariant();
		return start.StartsWith("<html") || start.StartsWith("<!doctype html");
	}
}
