/// <summary>
/// Integer status codes, with UnknownError at int.MaxValue, and one short string constant for
/// request timeouts.
/// </summary>
public sealed class WSErrorCodes
{
	public const int RequestTimedOut	 = 1;
	public const int StatusSuccess = 0;
	public const int StatusSystemError = 1000;
	public const int StatusCryptoError = 1001;
    public const int UnknownError = 2147483647;

    public const string FAKE_RESPONSE_REQUEST_TIMED_OUT = "ERTO";
}
