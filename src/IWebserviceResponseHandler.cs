/// <summary>
/// Callbacks for a typed webservice response: one for valid responses, one for errors.
/// </summary>
public interface IWebserviceResponseHandler <T> where T : WSAbstractResponse
{
    void OnWebserviceResponse(T validResponse);
    void OnWebserviceError(T errorResponse);
}
