using System.Collections;

// ReSharper disable once CheckNamespace
namespace Syvovio.AssetBundleManager
{
    public abstract class WSAbstractResponseSimple
    {
        readonly Logger log = new Logger(typeof(WSAbstractResponseSimple));

        protected WSAbstractResponseSimple()
        {
            //empty constructor so the derived classes don't have to define it themselves
        }

        /* State - used for player/param feedback */
        public int State { get; set; }

        /* Message - used for no-params feedback */
        public string Message { get; set; }

        /* HasSystemError checks for a system state (1000 or higher) */
        public bool HasSystemError()
        {
            // WSClientSimple sets this state when the reply can't be decoded.
            return State >= WSClientSimple.StatusSystemError;
        }

        /**
         * Called by webservice client right before the response is decoded
         * Can be used to alter the raw response, i.e. to decrypt it
         */
        public virtual string BeforeResponseDeserialized(string rawResponse)
        {
            // The default passes the text through unchanged. Overrides must return the text to
            // decode.
            return rawResponse;
        }

        /**
         * Called by webservice client right after the response was decoded to the given data type
         */
        public virtual void OnResponseDeserialized(string rawResponse)
        {
        }

        /// <summary>
        /// Only called when the reply decoded to a Hashtable. State and Message are read from the
        /// hash afterwards, so they override whatever this sets.
        /// </summary>
        public abstract void InitializeFromJSONHashtable(Hashtable jsonHashtable);
    }
}
