using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Timers;

using Ralvolio.Core;

namespace Ralvolio.Client {
    /// <summary>
    /// Creates the HTTP client that provides access to the server and manages the cookies.
    /// </summary>
    public sealed class HttpClientProvider : Disposable, IHttpClientProvider {
        /// <summary>
        /// One lock covers the cookie file, the SSO file and the directory, because timer threads
        /// and callers use them at the same time.
        /// </summary>
        private readonly object m_LockObject = new object ();

        System.Timers.Timer m_Timer;
        string m_RalvolioClientPath;
        string m_CookieFilePath;
        string m_SsoIdpIdentifierFilePath;
        HttpClient m_HttpClient;

        /// <summary>
        /// The access to the single instance of this class.
        /// </summary>
        public static HttpClientProvider Instance => ms_Instance;

        private HttpClientProvider () { }

        void EnsureRalvolioClientDirectoryIsCreated () {
            lock (m_LockObject) {
                if (!Directory.Exists (m_RalvolioClientPath)) Directory.CreateDirectory (m_RalvolioClientPath);
            }
        }

        /// <summary>
        /// Cookies are written only after the server confirms the session, so an expired session
        /// never overwrites a valid saved one.
        /// </summary>
        async void SaveCookiesToFileAsync () {
            try {
                if (m_HttpClient == null) return;

                var isAuthorizedRequest = await m_HttpClient.IsAuthorizedAsync ();
                if (!isAuthorizedRequest) return;

                EnsureRalvolioClientDirectoryIsCreated ();
                lock (m_LockObject) {
                    // Serialize it.
                    using (var fileCookieStream = File.OpenWrite (m_CookieFilePath))
                    using (var writer = new BinaryWriter (fileCookieStream)) {
                        var cookieCollection = m_HttpClient.AuthorizationCookieCollection;
                        // The layout is a count, then per cookie name, value, path, domain, expiry
                        // as binary, Secure and HttpOnly; GetCookiesFromFile reads this same
                        // order.
                        writer.Write (cookieCollection.Count);
                        foreach (Cookie cookie in cookieCollection) {
                            writer.Write (cookie.Name ?? "");
                            writer.Write (cookie.Value ?? "");
                            writer.Write (cookie.Path ?? "");
                            writer.Write (cookie.Domain ?? "");
                            writer.Write (cookie.Expires.ToBinary ());
                            writer.Write (cookie.Secure);
                            writer.Write (cookie.HttpOnly);
                        }
                    }
                    // Saved cookies and a saved SSO identifier are not kept side by side; the
                    // cookie file takes over.
                    m_HttpClient.DeleteSsoIdpIdentifierFile ();
                }
            } catch (System.Exception) { }
        }

        /// <summary>
        /// Only refreshes a file that already exists, so saving stops for good once the file has
        /// been deleted.
        /// </summary>
        void RenewSavedCookiesToFileAsync () { if (DoSavedCookiesExist ()) SaveCookiesToFileAsync (); }

        CookieCollection GetCookiesFromFile () {
            // A missing, short or corrupt file gives null instead of an exception.
            try {
                lock (m_LockObject) {
                    // Deserialize it.
                    if (!DoSavedCookiesExist ()) return null;
                    using (var fileCookieStream = File.OpenRead (m_CookieFilePath))
                    using (var reader = new BinaryReader (fileCookieStream)) {
                        var cookieCollection = new CookieCollection ();
                        int count = reader.ReadInt32 ();
                        for (int i = 0; i < count; i++) {
                            cookieCollection.Add (new Cookie (reader.ReadString (), reader.ReadString (), reader.ReadString (), reader.ReadString ()) {
                                Expires = DateTime.FromBinary (reader.ReadInt64 ()),
                                Secure = reader.ReadBoolean (),
                                HttpOnly = reader.ReadBoolean ()
                            });
                        }
                        return cookieCollection;
                    }
                }
            } catch (System.Exception) { return null; }
        }

        bool AddSavedCookiesToHttpClientHandler (HttpClientHandler httpClientHandler, Uri applicationServerUrl) {
            // A cookie the container rejects for this URL is skipped, which can leave the
            // container empty.
            try { var cookieCollection = GetCookiesFromFile (); if (cookieCollection != null) httpClientHandler.CookieContainer.Add (applicationServerUrl, cookieCollection); } catch (System.Net.CookieException) { }
            // The result is true only when at least one cookie is usable; the caller deletes the
            // file otherwise.
            return httpClientHandler.CookieContainer.Count > 0;
        }

        /// <summary>
        /// Provides the client for the communication with the server.
        /// </summary>
        /// <param name="userName">The user name property of the client.</param>
        /// <param name="environmentPath">The path to the environment. The client will store the cookies at <see cref="string"/> environmentBasePath/Ralvolio.Client/RalvolioServerCookies.bin.</param>
        /// <param name="applicationServerUrl">The URL of the application server.</param>
        /// <returns>The client for the communication with the server.</returns>
        public HttpClient GetHttpClient (string userName, string environmentPath, Uri applicationServerUrl) {
            if (applicationServerUrl == null) throw new HttpRequestException (Ralvolio.Client.Translations.Strings.InvalidUrl, new ArgumentNullException (nameof (applicationServerUrl)));
            if (environmentPath == null) throw new HttpRequestException ("Failed to provide a valid environment path.", new ArgumentNullException (nameof (environmentPath)));
            if (string.IsNullOrWhiteSpace (environmentPath)) throw new HttpRequestException ("Failed to provide a valid environment path.", new ArgumentOutOfRangeException (nameof (environmentPath)));
            // The cached client is reused unless the server clearly reported a logged-out session
            // while saved cookies exist; only then is it rebuilt to reload the file.
            if (m_HttpClient != null) {
                if (m_HttpClient.LastServerAvailabilityStatus && m_HttpClient.LastAuthorizationStatus.HasValue && !m_HttpClient.LastAuthorizationStatus.Value && DoSavedCookiesExist ()) DiscardHttpClient ();
                else return m_HttpClient;
            }

            m_RalvolioClientPath = Path.Combine (environmentPath, "Ralvolio.Client");
            m_CookieFilePath = Path.Combine (m_RalvolioClientPath, "RalvolioServerCookies.bin");
            m_SsoIdpIdentifierFilePath = Path.Combine (m_RalvolioClientPath, "SsoIdpIdentifier.txt");

            var httpClientHandler = new HttpClientHandler ();
            httpClientHandler.CookieContainer = new CookieContainer ();
            httpClientHandler.UseCookies = true;
            // Saved cookies are loaded only when no SSO identifier is stored, because an SSO
            // session is not restored from the cookie file.
            if (string.IsNullOrEmpty (ReadSsoIdpIdentifier ()))
                // Only add the authentication cookie
                if (!AddSavedCookiesToHttpClientHandler (httpClientHandler, applicationServerUrl)) DeleteSavedCookies ();

            // Restricts the handler to TLS 1.2.
            httpClientHandler.SslProtocols = SslProtocols.Tls12;

            m_HttpClient = new HttpClient (userName, applicationServerUrl, httpClientHandler, m_SsoIdpIdentifierFilePath);
            // Periodic saving starts only when a cookie file already exists, so a session is
            // persisted only after it was saved once.
            if (DoSavedCookiesExist ()) StartPeriodicallySavingCookies ();
            return m_HttpClient;
        }

        /// <summary>
        /// Disposes the internal http client and destroys the access.
        /// </summary>
        protected override void DoDispose () { m_Timer?.Stop (); m_Timer?.Dispose (); m_HttpClient?.Dispose (); }

        /// <summary>
        /// Discards the HTTP client and all session information.
        /// </summary>
        public void DiscardHttpClient () { StopPeriodicallySavingCookies (); m_HttpClient?.Dispose (); m_HttpClient = null; }

        /// <summary>
        /// Stores the last used SSO Identity Provider identifier in a local file.
        /// </summary>
        public async void SaveSsoIdpIdentifierAsync () {
            try {
                if (m_HttpClient == null) return;

                var isAuthorizedRequest = await m_HttpClient.IsAuthorizedAsync ();
                if (!isAuthorizedRequest) return;

                EnsureRalvolioClientDirectoryIsCreated ();
                // Writes only after the server confirms the session; the cookie file is left in
                // place.
                lock (m_LockObject) { using (var writer = new System.IO.StreamWriter (m_SsoIdpIdentifierFilePath)) writer.WriteLine (m_HttpClient.SsoIdentityProviderIdentifier); }
            } catch (System.Exception) { }
        }

        /// <summary>
        /// Reads the stored SSO Identity Provider identifier from local file.
        /// </summary>
        /// <returns>
        /// Returns the stored SSO Identity Provider identifier.
        /// If the file does not exist, then <see langword="null"/> is returned.
        /// </returns>
        public string ReadSsoIdpIdentifier () {
            // Before GetHttpClient sets the path it is null, and File.Exists then returns false,
            // so null is returned.
            if (!File.Exists (m_SsoIdpIdentifierFilePath)) return null;
            try { lock (m_LockObject) { using (var reader = new StreamReader (m_SsoIdpIdentifierFilePath)) return reader.ReadLine (); } } catch (System.Exception) { }
            return null;
        }

        /// <summary>
        /// Starts saving the cookies of the HTTP client.
        /// </summary>
        public void StartPeriodicallySavingCookies () {
            // Saves at once on every call, but only one timer is ever created.
            SaveCookiesToFileAsync ();
            if (m_Timer != null) return;
            // Refreshes the saved cookies every five minutes so the file follows cookies the
            // server renews.
            m_Timer = new System.Timers.Timer (TimeSpan.FromMinutes (5).TotalMilliseconds);
            m_Timer.Elapsed += (x, e) => RenewSavedCookiesToFileAsync ();
            m_Timer.Start ();
        }

        /// <summary>
        /// Stops saving the cookies periodically.
        /// </summary>
        public void StopPeriodicallySavingCookies () { m_Timer?.Stop (); m_Timer?.Dispose (); m_Timer = null; }

        /// <summary>
        /// Asks if there are cookies available.
        /// </summary>
        public bool DoSavedCookiesExist () { return File.Exists (m_CookieFilePath); }

        /// <summary>
        /// Deletes the saved cookies, if any exit.
        /// </summary>
        public void DeleteSavedCookies () { try { lock (m_LockObject) File.Delete (m_CookieFilePath); } catch (System.Exception) { } }

        /// <summary>
        /// Created eagerly when the type is first used.
        /// </summary>
        private static readonly HttpClientProvider ms_Instance = new HttpClientProvider ();
    }
}
