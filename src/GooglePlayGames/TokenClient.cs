#if !WINDOWS_UWP

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using System;

    /// <summary>
    /// Abstraction over Android TokenService to allow for mocking
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Sets the rationale used for getting the consent from the user.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);

        /// <summary>
        /// Gets the email address of the currently signed in user. Can be 
        /// undefined if the scopes passed to <see cref="GooglePlayGames.IClientImpl.CreateTokenClient"/>
        /// did not include "email".
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Gets the email address of the currently signed in user. Can be 
        /// undefined if the scopes passed to <see cref="GooglePlayGames.IClientImpl.CreateTokenClient"/>
        /// did not include "email".
        /// </summary>
        /// <param name="callback">Callback.</param>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets the access token associated with the .
        /// </summary>
        /// <returns>The access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Retrieves the id token with the given scopes. The id token
        /// can be exchanged by the server for the access token and used
        /// to verify the identity of the user. Throws an InvalidOperationException if
        /// another GetAccessToken is already in progress.
        /// </summary>
        /// <param name="serverClientId">Server client id.</param>
        /// <param name="idTokenCallback">Callback for scope.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    }
}

#endif // !WINDOWS_UWP
