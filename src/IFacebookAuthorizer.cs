using System;

/// <summary>
/// Facebook login wrapper. Read state to show progress between Authorize and the success or failure
/// event.
/// </summary>
public interface IFacebookAuthorizer
{
    /// <summary>
    /// Raised after attempte to authorize
    /// </summary>
    event EventHandler AuthorizationSucceeded;
    /// <summary>
    /// Raised after attempt to authorize
    /// </summary>
    event EventHandler AuthorizationFailed;
    /// <summary>
    /// returns the current state of the authorizer
    /// you can use this e.g. for displaying a loading symbol after the authorization request has been sent
    /// </summary>
    FacebookAuthorizerState state { get; }

    /// <summary>
    /// Starts login with separate read and publish permission lists; the result arrives later
    /// through the two events.
    /// </summary>
    void Authorize(string applicationId, string[] readPermissions, string[] publishPermissions, string urlSchemeSuffix);

    bool IsValidSession();

    void Update();

    void Reset();

    void OnApplicationFocus(bool hasFocus);

}
