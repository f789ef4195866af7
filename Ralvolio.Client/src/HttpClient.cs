using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;

using Ralvolio.Core;

using Microsoft.Graph;

using Newtonsoft.Json.Linq;


namespace Ralvolio.Client {
    /// <summary>
    /// HTTP client class to access the server.
    /// </summary>

    public class HttpClient : System.Net.Http.HttpClient, IHttpClient {
        readonly System.Timers.Timer m_CheckAuthorizationTimer;
        readonly System.Net.Http.HttpClientHandler m_HttpClientHandler;
        private string m_SsoIdpIdentifierFilePath;

        /// <summary>
        /// The cookie collection for authorization at the server.
        /// </summary>
        public CookieCollection AuthorizationCookieCollection => m_HttpClientHandler.CookieContainer.GetCookies (BaseAddress);


        /// <summary>
        /// The user name to be used for logging in.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// The URL to be used for the communication with the server.
        /// </summary>
        public string Url => BaseAddress.AbsoluteUri;

        /// <summary>
        /// The last authorization status that have been received.
        /// </summary>
        /// <remarks>
        /// <para>Possible values are:</para>
        /// <para>null: status could never be requested because the server is not running or not available.</para>
        /// <para>true: user is logged in at the server and only works if the username matches the one from the client.</para>
        /// <para>false: user is not logged in at the server and on all other cases.</para>
        /// </remarks>
        public bool? LastAuthorizationStatus { get; private set; }

        /// <summary>
        /// Checks whether the last attempt to check the server availability did succeed.
        /// </summary>
        public bool LastServerAvailabilityStatus { get; private set; }

        /// <summary>
        /// Signals whether the logged user details have editing rights.
        /// </summary>
        public bool UserCanLive { get; private set; }

        /// <summary>
        /// Last used SSO Identity Provider identifier.
        /// </summary>
        public string SsoIdentityProviderIdentifier { get; private set; }

        /// <summary>
        /// Completely self-managing class to access a KNOW Server.
        /// </summary>
        internal HttpClient (string userName, Uri applicationServerUrl, HttpClientHandler httpClientHandler, string ssoIdpIdentifierFilePath) : base (httpClientHandler, true) {
            m_HttpClientHandler = httpClientHandler;
            m_SsoIdpIdentifierFilePath = ssoIdpIdentifierFilePath;
            UserName = userName;

            try { BaseAddress = applicationServerUrl; } catch (ArgumentException ex) { throw new HttpInvalidUrlException (ex.Message); }
            // A user agent that fails to parse is dropped rather than thrown.
            _ = DefaultRequestHeaders.UserAgent.TryParseAdd ("Ralvolio.Client/User-" + userName);
            DefaultRequestHeaders.Add ("FeatureFlag", FeatureFlag.AuthHandler.ToString ("x"));

            // Checks the login state every 30 seconds until the client is disposed; each check
            // updates the status properties.
            m_CheckAuthorizationTimer = new System.Timers.Timer (TimeSpan.FromSeconds (30).TotalMilliseconds);
            m_CheckAuthorizationTimer.Elapsed += (x, e) => CheckAuthorizationStatusAsync ();
            m_CheckAuthorizationTimer.Start ();
        }

        /// <summary>
        /// async void is needed for the timer handler; errors are swallowed, because
        /// IsAuthorizedAsync has already recorded the failure in the status properties.
        /// </summary>
        async void CheckAuthorizationStatusAsync () { try { _ = await IsAuthorizedAsync ().ConfigureAwait (false); } catch (System.Exception) { } }

        /// <summary>
        /// Stops and releases the authorization check timer with the client.
        /// </summary>
        protected override void Dispose (bool disposing) { if (disposing) { m_CheckAuthorizationTimer.Stop (); m_CheckAuthorizationTimer.Dispose (); } base.Dispose (disposing); }

        /// <summary>
        /// Setting the expiry to a day ago makes the cookie container stop sending the cookie.
        /// </summary>
        void InvalidateAuthorizationCookie (Cookie cookie) {
            cookie.Expires = DateTime.Now.Subtract (TimeSpan.FromDays (1));
            cookie.Expired = true;
        }

        /// <summary>
        /// Expires every cookie for the base address and records the user as logged out.
        /// </summary>
        void InvalidateAuthorizationCookies () { foreach (Cookie cookie in AuthorizationCookieCollection) InvalidateAuthorizationCookie (cookie); LastAuthorizationStatus = false; }

        /// <summary>
        /// Returns the default of T when the body is not JSON or the property is missing or of the
        /// wrong type, so a missing "success" flag counts as false.
        /// </summary>
        async Task<T> GetValueFromResponseJsonPropertyAsync<T> (HttpResponseMessage authRequestResponse, string propertyName) {
            try { return JObject.Parse (await authRequestResponse.Content.ReadAsStringAsync ().ConfigureAwait (false)).Value<T> (propertyName); } catch (System.Exception) { return default; }
        }

        /// <summary>
        /// Sends a request to login to the server with the company password.
        /// </summary>
        /// <param name="hashedCompanyPassword">The hashed company password.</param>
        public async Task AcquireCompanyLoginAuthenticationCookieAsync (string hashedCompanyPassword) {
            // A successful status alone is not enough; the JSON "success" flag must also be true.
            try {
                // A null password is sent as an empty string.
                var parameter = new Dictionary<string, string> () { { "password", hashedCompanyPassword ?? "" } };
                var response = await PostAsync (BaseAddress.Combine (RelativeEndPointUrls.CompanyLogin), new FormUrlEncodedContent (parameter)).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.CompanySignInFailure, response);
                if (!await GetValueFromResponseJsonPropertyAsync<bool> (response, "success").ConfigureAwait (false)) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.CompanySignInFailure, response);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Sends a request to login to the server.
        /// </summary>
        public async Task AcquireUserLoginAuthenticationCookieAsync (string hashedPassword) {
            try {
                // "remember" asks the server for a lasting session cookie, which the provider can
                // then save to file.
                var parameter = new Dictionary<string, string> () { { "user", UserName ?? "" }, { "pass", hashedPassword ?? "" }, { "remember", "true" } };
                var response = await PostAsync (BaseAddress.Combine (RelativeEndPointUrls.UserLogin), new FormUrlEncodedContent (parameter)).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.UserSignInFailure, response);
                if (!await GetValueFromResponseJsonPropertyAsync<bool> (response, "loggedIn").ConfigureAwait (false)) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.UserSignInFailure, response);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Sets Authentication cookie.
        /// </summary>
        public async Task SetUserAuthenticationCookieAsync (Cookie newAuthenticationCookie) {
            // Cookies with the same name, compared without case, are expired first so that only
            // the new one stays in use.
            foreach (Cookie authCookie in AuthorizationCookieCollection) { if (authCookie.Name.Equals (newAuthenticationCookie.Name, StringComparison.OrdinalIgnoreCase)) InvalidateAuthorizationCookie (authCookie); }
            m_HttpClientHandler.CookieContainer.Add (newAuthenticationCookie);
            // Refreshes the login state and user details for the new cookie; a failure here
            // reaches the caller.
            _ = await IsAuthorizedAsync ();
        }

        /// <summary>
        /// Acquire a new use once token for accessing URLs for downloading.
        /// </summary>
        public async Task<string> AcquireUseOnceTokenAsync () {
            try {
                // The token is returned as the raw response body, not parsed as JSON.
                var response = await PostAsync (BaseAddress.Combine (RelativeEndPointUrls.UseOnceToken), null).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.UseOnceTokenAcquirationFailed, response);
                return await response.Content.ReadAsStringAsync ().ConfigureAwait (false);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Retrieves unique database Identifier from the server.
        /// </summary>
        public async Task<string> GetDatabaseIdentifierAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.DatabaseIdentifier)).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.RetrievingDatabaseIdentifierFailed, response);
                return await response.Content.ReadAsStringAsync ().ConfigureAwait (false);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Retrieves the server version from the server.
        /// </summary>
        /// <returns>
        /// It returns the server version. Might return <see cref="string.Empty"/> if information could not be retrieved.
        /// </returns>
        public async Task<string> GetServerVersionAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.ServerMetaInfo)).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.RetrievingServerVersionFailed, response);
                var responseContent = await response.Content.ReadAsStringAsync ().ConfigureAwait (false);
                // A body without SERVER_ENV_INFO.BUILD_VERSION gives an empty string, while an
                // HTTP failure throws.
                try { return JObject.Parse (responseContent) ["SERVER_ENV_INFO"].Value<string> ("BUILD_VERSION"); } catch (System.Exception) { return string.Empty; }
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Removes the auth cookie.
        /// </summary>
        public async Task LogoutAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.Logout)).ConfigureAwait (false);
                // The local cookies are cleared only when the server call fails; on success the
                // server ends the session itself.
                if (!response.IsSuccessStatusCode) InvalidateAuthorizationCookies ();
            } catch (System.Exception) { InvalidateAuthorizationCookies (); }

            // Runs on every path, so a stored SSO identity provider never outlives a logout.
            DeleteSsoIdpIdentifierFile ();
        }

        /// <summary>
        /// Checks if the server Requires company login.
        /// </summary>
        public async Task<bool> IsCompanyLoginRequiredAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.LoginRequirements)).ConfigureAwait (false);
                // A failed status is read as "not required" rather than as an error; only
                // transport errors throw.
                if (!response.IsSuccessStatusCode) return false;
                return await GetValueFromResponseJsonPropertyAsync<bool> (response, "companyLoginRequired").ConfigureAwait (false);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Checks if the server Requires user login.
        /// </summary>
        public async Task<bool> IsUserLoginRequiredAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.LoginRequirements)).ConfigureAwait (false);
                if (!response.IsSuccessStatusCode) return false;
                return await GetValueFromResponseJsonPropertyAsync<bool> (response, "userLoginRequired").ConfigureAwait (false);
            } catch (System.Exception ex) { throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Checks whether the user is logged in.
        /// </summary>
        public async Task<bool> IsAuthorizedAsync () {
            try {
                var response = await GetAsync (BaseAddress.Combine (RelativeEndPointUrls.AuthenticationInfo)).ConfigureAwait (false);
                // Any response, even an error status, proves the server can be reached.
                LastServerAvailabilityStatus = true;
                if (!response.IsSuccessStatusCode) LastAuthorizationStatus = false;
                else {
                    LastAuthorizationStatus = await GetValueFromResponseJsonPropertyAsync<bool> (response, "loggedin").ConfigureAwait (false);
                    // A logged-in session that belongs to another user counts as a failure: the
                    // catch below records the state as not authorized and the caller gets an
                    // exception.
                    if (LastAuthorizationStatus.HasValue) if (LastAuthorizationStatus.Value) if (!((await GetValueFromResponseJsonPropertyAsync<string> (response, "USR_NAME").ConfigureAwait (false)) ?? "").Equals (UserName, StringComparison.OrdinalIgnoreCase)) throw new HttpResponseException (Ralvolio.Client.Translations.Strings.UserMismatchFailure, response);

                    SsoIdentityProviderIdentifier = await GetValueFromResponseJsonPropertyAsync<string> (response, "idpIdentifier").ConfigureAwait (false);
                    // An empty identifier is stored as null, so callers test only for null.
                    if (SsoIdentityProviderIdentifier == "") SsoIdentityProviderIdentifier = null;
                    UserCanLive = await GetValueFromResponseJsonPropertyAsync<bool> (response, "CAN_LIVE").ConfigureAwait (false);
                }

                // LastAuthorizationStatus is always set on the paths above, so Value cannot throw
                // here.
                return LastAuthorizationStatus.Value;
            } catch (System.Exception ex) { LastServerAvailabilityStatus = false; LastAuthorizationStatus = false; throw new HttpRequestException (ex.Message, ex); }
        }

        /// <summary>
        /// Deletes the SSO Identity Provider identifier file if it is known and exists.
        /// </summary>
        public void DeleteSsoIdpIdentifierFile () { if (!string.IsNullOrEmpty (m_SsoIdpIdentifierFilePath)) { try { System.IO.File.Delete (m_SsoIdpIdentifierFilePath); } catch (System.Exception) { } } }

        /// <summary>
        /// Combines the base address of the server and a relative <paramref name="uri"/>.
        /// </summary>
        /// <param name="uri">An relative URL.</param>
        public Uri CombineBaseAddress (Uri uri) { return UriExtension.Combine (BaseAddress, uri); }
    }
}
