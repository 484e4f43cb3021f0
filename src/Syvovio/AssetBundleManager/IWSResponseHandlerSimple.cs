namespace Syvovio.AssetBundleManager
{
	// Receives the replies of WSClientSimple; the error side may receive null (timeout, transport
	// error).
	public interface IWSResponseHandlerSimple<T> where T : WSAbstractResponseSimple
	{
		void OnWebserviceResponse(T validResponse);
		void OnWebserviceError(T errorResponse);
	}
}
