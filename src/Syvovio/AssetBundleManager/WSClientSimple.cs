/*
 * Sends GET requests to a server through one lazily created Unity component that survives scene
 * loads, then turns each reply into a typed response object and hands it to a handler. SendRequest
 * starts a coroutine that builds the URL from the shared static ServerBaseUrl plus the given
 * parameters and polls the request once per frame until it finishes or times out. HandleResponse
 * then rejects HTML pages, lets the response type rewrite the raw text, decodes it as JSON, fills
 * State and Message, and calls either OnWebserviceResponse or OnWebserviceError. Each request
 * reads ServerBaseUrl when it is sent.
 */
using System;
using System.Collections;
using Syvovio.syscore;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Syvovio.AssetBundleManager
{
    public class WSClientSimple : MonoBehaviour
    {
        /// <summary>
        /// Seconds, counted by summing Time.deltaTime each frame, so this is scaled game time
        /// rather than wall-clock time.
        /// </summary>
        const float REQUEST_TIMEOUT = 15.0f;
        /// <summary>
        /// Marker put in place of the raw response on timeout; HandleResponse compares against it
        /// to tell a timeout from other failures.
        /// </summary>
        public const string FAKE_RESPONSE_REQUEST_TIMED_OUT = "ERTO";
        readonly static Logger log = new Logger(typeof(WSClientSimple));
        private static WSClientSimple instance = null;
        static string serverBaseUrl = string.Empty;
        /// <summary>
        /// States at or above this count as system errors in HasSystemError; it is also assigned
        /// when the reply is not valid JSON.
        /// </summary>
        public const int StatusSystemError = 1000;

        public static WSClientSimple Instance
        {
            get
            {
                // The first access creates the GameObject; later accesses reuse the same
                // component.
                if (instance == null)
                {
                    instance = LoadWebservices();
                }

                return instance;
            }
        }

        static WSClientSimple LoadWebservices()
        {
            log.Info(Logger.User.Welvetro, "Loading webservices simple...");
            var go = new GameObject("webservices_simple");
            // Keeps the object, and so its running coroutines, alive across scene loads.
            UnityEngine.GameObject.DontDestroyOnLoad(go);
            return go.AddComponent<WSClientSimple>();
        }

        public static string ServerBaseUrl { get { return serverBaseUrl; } set { serverBaseUrl = value; } }

        /// <summary>
        /// Returns once the coroutine has started; the handler is called from the coroutine when
        /// the request ends.
        /// </summary>
        public void SendRequest<ResponseType>(string urlParams, IWSResponseHandlerSimple<ResponseType> responseHandler) where ResponseType : WSAbstractResponseSimple, new()
        {
            StartCoroutine(SendRequestCoroutine(urlParams, responseHandler));
        }

        IEnumerator SendRequestCoroutine<ResponseType>(string urlParams, IWSResponseHandlerSimple<ResponseType> responseHandler) where ResponseType : WSAbstractResponseSimple, new()
        {
            var rawResponse = string.Empty;
            bool success = false;

            // Plain concatenation with no separator added, so the slash must sit in either the
            // base URL or the parameters.
            var url = ServerBaseUrl + urlParams;
            WWW www = null;

            log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "Sending GET request to server: " + url);

            {
                www = new WWW(url);

                bool requestTimedOut = false;
                float requestDuration = 0;

                // Each yield return null resumes in the next frame, so at 60 fps roughly 900
                // checks pass before the timeout is reached.
                while (!www.isDone)
                {
                    requestDuration += Time.deltaTime;
                    log.Debug(Logger.User.Welvetro, "Request time: " + requestDuration);
                    if (requestDuration > REQUEST_TIMEOUT)
                    {
                        requestTimedOut = true;
                        break;
                    }
                    yield return null;
                }

                if (requestTimedOut)
                {
                    log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "WWW call timeout");
                    rawResponse = FAKE_RESPONSE_REQUEST_TIMED_OUT;
                    success = false;
                }
                else if (www.error == null)
                {
                    log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "WWW call returned no error");
                    rawResponse = www.text;
                    success = true;
                }
                else
                {
                    log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "WWW call returned an error: " + www.error);
                    rawResponse = www.error;
                    success = false;
                }
            }

            // The handler runs before Dispose, and it only receives strings and response objects,
            // never the WWW itself.
            HandleResponse(success, rawResponse, responseHandler);

            www.Dispose();
        }

        void HandleResponse<ResponseType>(bool success, string rawResponse, IWSResponseHandlerSimple<ResponseType> responseHandler) where ResponseType : WSAbstractResponseSimple, new()
        {
            log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "Handling response " + typeof(ResponseType) + ": " + success + " - " + rawResponse);

            if (success)
            {
                // A transport success is downgraded when the server returned an HTML page instead
                // of data.
                success = IsValidResponse(rawResponse);
            }

            if (success)
            {
                log.Debug(Logger.User.Welvetro | Logger.User.Webservice, "Webservice succeeded");

                ResponseType response = new ResponseType();

                //let the response class alter the raw response before it is decoded (it could contain an encrypted part)
                try
                {
                    rawResponse = response.BeforeResponseDeserialized(rawResponse);
                }
                catch (Exception e)
                {
                    log.Error(Logger.User.Fendario, "BeforeResponseDeserialized caused an exception: " + e);
                }

                // Decoding works on the text as returned by BeforeResponseDeserialized, or on the
                // original text if that call threw.
                var hash = MiniJSON.jsonDecode(rawResponse) as Hashtable;

                if (hash != null)
                {
                    // The subclass fills its own fields first; State and Message are then taken
                    // from the same hashtable.
                    response.InitializeFromJSONHashtable(hash);

                    if (hash.ContainsKey("State"))
                        response.State = (int)(double)hash["State"];

                    if (hash.ContainsKey("Message"))
                        response.Message = hash["Message"] as string;
                }
                else
                {
                    // This state makes HasSystemError true, so the handler receives this response
                    // through OnWebserviceError.
                    response.State = StatusSystemError;
                    response.Message = "Could not decode json: " + rawResponse;
                }

                // Runs whether or not decoding succeeded.
                response.OnResponseDeserialized(rawResponse);

                if (response.HasSystemError())
                {
                    log.Fatal(Logger.User.Welvetro, "Webservice response has system error: " + response.State);
                    responseHandler.OnWebserviceError(response);
                }
                else
                    responseHandler.OnWebserviceResponse(response);
            }
            else
            {
                // Both branches pass null, so handlers get no response object for timeouts or
                // transport errors; only the log differs.
                if (rawResponse == FAKE_RESPONSE_REQUEST_TIMED_OUT)
                {
                    log.Error(Logger.User.Welvetro, "Request timed out");
                    responseHandler.OnWebserviceError(null);
                }
                else
                {
                    log.Fatal(Logger.User.Welvetro, "Fatal webservice error");
                    responseHandler.OnWebserviceError(null);
                }
            }
        }

        bool IsValidResponse(string rawResponse)
        {
            // This check is case-sensitive while the doctype check lowercases first; any other
            // non-JSON text passes here and is caught by the decode step instead.
            if (rawResponse.StartsWith("<html>"))
            {
                return false;
            }

            if (rawResponse.ToLower().StartsWith("<!doctype html"))
            {
                return false;
            }

            return true;
        }
    }
}
