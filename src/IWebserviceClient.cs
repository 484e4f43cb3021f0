/// <summary>
/// Sends a request and reports a response of the given type to a handler.
/// </summary>
public interface IWebserviceClient
{
    void SendRequest<ResponseType>(WSAbstractRequest request, IWebserviceResponseHandler<ResponseType> responseHandler)
        where ResponseType : WSAbstractResponse, new();
}
