using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IHttpClient.
    /// </summary>
    public interface IHttpClient
    {
        /// <summary>
        /// Gets the authorization cookie collection.
        /// </summary>
        /// <value>The authorization cookie collection.</value>
        CookieCollection AuthorizationCookieCollection { get; }

        /// <summary>
        /// Gets the current user name, which authorization cookie is acquired.
        /// </summary>
        /// <value>The current user name.</value>
        string UserName { get; }

        /// <summary>
        /// Gets the last authorization status.
        /// </summary>
        /// <value>The authorization status.</value>
        bool? LastAuthorizationStatus { get; }

        /// <summary>
        /// Gets the last server availability status.
        /// </summary>
        /// <value>The server availability status.</value>
        bool LastServerAvailabilityStatus { get; }

        /// <summary>
        /// Gets the url.
        /// </summary>
        /// <value>The url.</value>
        string Url { get; }

        /// <summary>
        /// Acquires the company login authentication cookie asynchronous.
        /// </summary>
        /// <param name="hashedCompanyPassword">The hashed company password</param>
        /// <returns>The task to await.</returns>
        Task AcquireCompanyLoginAuthenticationCookieAsync(string hashedCompanyPassword);

        /// <summary>
        /// Acquires the user login authentication cookie asynchronous.
        /// </summary>
        /// <param name="hashedPassword">The hashed password</param>
        /// <returns>The task to await.</returns>
        Task AcquireUserLoginAuthenticationCookieAsync(string hashedPassword);

        /// <summary>
        /// Acquires the use once token used for authorization in web server.
        /// </summary>
        /// <returns>The use once token as a string in a task to await.</returns>
        Task<string> AcquireUseOnceTokenAsync();

        /// <summary>
        /// Gets the database identifier asynchronous.
        /// </summary>
        /// <returns>The database identifier as a string in a task to await.</returns>
        Task<string> GetDatabaseIdentifierAsync();

        /// <summary>
        /// Gets the server version asynchronous.
        /// </summary>
        /// <returns>The version number as a string in a task to await.</returns>
        Task<string> GetServerVersionAsync();

        /// <summary>
        /// Logouts from application server, discards the current authorization cookie (if any) and acquires the new uneditable log out cookie.
        /// </summary>
        /// <returns>The task to await.</returns>
        Task LogoutAsync();

        /// <summary>
        /// Asks web server whether log-on to the company is required (company authorization cookie).
        /// </summary>
        /// <returns>True if remote server requires log-on to the company.</returns>
        Task<bool> IsCompanyLoginRequiredAsync();

        /// <summary>
        /// Asks web server whether log-on to the user is required. 
        /// </summary>
        /// <returns>True if remote server requires log-on to the user.</returns>
        Task<bool> IsUserLoginRequiredAsync();

        /// <summary>
        /// Checks whether the client is authorized.
        /// </summary>
        /// <returns>True if current authorization cookie exists.</returns>
        Task<bool> IsAuthorizedAsync();
    }

    /// <summary>
    /// The interface IHttpClientProvider.
    /// Provides a single instance of http client with authorization cookie.
    /// </summary>
    public interface IHttpClientProvider
    {
        /// <summary>
        /// Gets the current instance of the HttpClient.
        /// </summary>
        /// <value>The current http client instance.</value>
        HttpClient GetHttpClient(string userName, string environmentPath, Uri applicationServerUrl);

        /// <summary>
        /// Discards current instance of http client if exists.
        /// </summary>
        void DiscardHttpClient();

        /// <summary>
        /// Starts the timer saving periodically the current state of cookies.
        /// </summary>
        void StartPeriodicallySavingCookies();

        /// <summary>
        /// Stops the timer saving periodically the current state of cookies.
        /// </summary>
        void StopPeriodicallySavingCookies();

        /// <summary>
        /// Checks the at least one saved cookie exists.
        /// </summary>
        /// <returns>True if at least one of the cookie files exists.</returns>
        bool DoSavedCookiesExist();

        /// <summary>
        /// Deletes all the cookies files.
        /// </summary>
        void DeleteSavedCookies();
    }
}
