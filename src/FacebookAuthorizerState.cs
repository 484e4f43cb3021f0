/// <summary>
/// States reported through IFacebookAuthorizer.state during and after login.
/// </summary>
public enum FacebookAuthorizerState
{
    notAuthorized,  //make sure a user is logged out (incl. fb's internal login info)
    pendingAuthorize,   //please wait for authorization to success
    authorized, //yes, the user is logged in
    errorAuthorize, //redirect user back to re-login page
    errorUnkown //this is an unknown error from Facebook
}
