using Ralvolio.Client.Gui.Controls.Translations;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Net.Http;
using System.Windows;

namespace Ralvolio.Client.Gui.Controls
{
    /// <summary>
    /// Shows the login/logout dialog in a web view.
    /// </summary>
    public partial class WebLoginDialog : Window
    {
        private readonly HttpClient m_HttpClient;
        private readonly string m_EnvironmentPath;
        private readonly string m_ClientType;
        private readonly bool m_IsLogout;
        private readonly string m_StoredSsoIdpIdentifier;

        /// <summary>
        /// Creates a web view login/logout dialog window.
        /// </summary>
        /// <param name="httpClient">HTTP client</param>
        /// <param name="serverProductName">Server name</param>
        /// <param name="environmentPath">Location of the environment folder</param>
        /// <param name="clientType">Client type</param>
        /// <param name="isLogout">TRUE if the user should be logged out, FALSE otherwise</param>
        /// <param name="storedSsoIdpIdentifier">SSO identity provider identifier</param>
        public WebLoginDialog(HttpClient httpClient, string serverProductName, string environmentPath,
            string clientType, bool isLogout, string storedSsoIdpIdentifier)
        {
            InitializeComponent();
            m_HttpClient = httpClient;
            m_EnvironmentPath = environmentPath;
            m_ClientType = clientType;
            m_IsLogout = isLogout;
            m_StoredSsoIdpIdentifier = storedSsoIdpIdentifier;
            this.Title = Strings.LoginDialogTitel.Replace("[RALVOLIO_SERVER_NAME]", serverProductName);
        }

        /// <summary>
        /// Handles when a dialog with a web view is opened.
        /// </summary>
        /// <param name="sender">Sender object of the event</param>
        /// <param name="e">Routed event arguments</param>
        public async void OnLoadedCommand(object sender, RoutedEventArgs e)
        {
            // The web view keeps its profile, including cookies, in this folder under the
            // environment path, so they are shared by every dialog opened for the same
            // environment.
            var ralvolio_login_dir = Path.Combine(m_EnvironmentPath, @"Ralvolio.Login");
            // Disables unused SmartScreen (client performance drawback, wrong 'Untrusted source' detection, 2023-12-06).
            var options = new CoreWebView2EnvironmentOptions("--disable-features=msSmartScreenProtection");
            try
            {
                // The environment has to exist before the control is initialized, because the browser
                // flags in the options only take effect through it.
                var webViewEnvironment = await CoreWebView2Environment.CreateAsync(null, ralvolio_login_dir, options);
                await m_WebView.EnsureCoreWebView2Async(webViewEnvironment);
            }
            catch (System.Exception)
            {
                // If the web view or its environment cannot start, nothing is navigated and no
                // source handler is attached, so the dialog stays empty until the user closes it.
                return;
            }

            // Add 'clientType=productClientType' cookie for the server to know which
            // client is logging in.
            var clientTypeCookie = m_WebView.CoreWebView2.CookieManager.CreateCookie(
                "clientType", m_ClientType, m_HttpClient.BaseAddress.Host, "/");
            // This cookie is added before any navigation so that the very first request to the
            // server already carries it.
            m_WebView.CoreWebView2.CookieManager.AddOrUpdateCookie(clientTypeCookie);

            if (!string.IsNullOrEmpty(m_StoredSsoIdpIdentifier))
            {
                // For example, the identifier "abc" in logout mode gives the relative route
                // "/rest/auth/start-saml-logout/abc", which is resolved against the base address.
                var subroute = "/rest/auth/" + (m_IsLogout ? @"start-saml-logout/" : @"start-saml/") + m_StoredSsoIdpIdentifier;
                var uri = new Uri(subroute, UriKind.Relative);
                Uri fullUri = m_HttpClient.CombineBaseAddress(uri);
                m_WebView.Source = fullUri;
            }
            else
            {
                m_WebView.Source = m_HttpClient.BaseAddress;
            }
            // This runs on every source change, possibly several times during a multi-page
            // sign-on, and each time the cookies are read again.
            m_WebView.CoreWebView2.SourceChanged += OnWebViewSourceChanged;
        }

        /// <summary>
        /// Gets called when a page is loaded in the web view.
        /// </summary>
        /// <param name="sender">Sender object of the event</param>
        /// <param name="e">Core web view 2 source changed event arguments</param>
        private async void OnWebViewSourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            // In logout mode, the first source change counts as a finished logout, whatever page
            // was loaded.
            if (m_IsLogout)
            {
                // Logged out!
                await m_HttpClient.LogoutAsync();
                Close();
                return;
            }
            var hasUserToken = false;
            // Only cookies for the server's base address are read. Cookies that other hosts set
            // during sign-on are ignored.
            var cookiesList = await m_WebView.CoreWebView2.CookieManager.GetCookiesAsync(m_HttpClient.BaseAddress.AbsoluteUri);
            try
            {
                // Set cookie received from server to use subsequent calls
                var sessionCookie = cookiesList.Find(cookie => cookie.Name.Equals("JSESSIONID"));
                // Without a session cookie nothing is handed over, and the dialog stays open for
                // the next page.
                if (sessionCookie != null)
                {
                    await m_HttpClient.SetUserAuthenticationCookieAsync(sessionCookie.ToSystemNetCookie());

                    var userTokenCookie = cookiesList.Find(cookie => cookie.Name.Equals("userToken"));
                    if (userTokenCookie != null)
                    {
                        hasUserToken = true;
                        await m_HttpClient.SetUserAuthenticationCookieAsync(userTokenCookie.ToSystemNetCookie());
                    }

                    var deviceTokenCookie = cookiesList.Find(cookie => cookie.Name.Equals("deviceToken"));
                    if (deviceTokenCookie != null)
                    {
                        await m_HttpClient.SetUserAuthenticationCookieAsync(deviceTokenCookie.ToSystemNetCookie());
                    }
                }
            }
            // Errors can occur if a login has failed because of wrong login credentials, etc.
            catch (HttpRequestException ex)
            {
                // A failed hand-over clears the client session and sends the view back to the
                // start page, so the user can try again.
                await m_HttpClient.LogoutAsync();
                MessageBox.Show(ex.Message, Strings.Information, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                m_WebView.Source = m_HttpClient.BaseAddress;
            }
            // Only actually logged in at this point.
            // lastAuthStatus may be null if a SSO login with an OpenID Connect provider has been triggered for the first time.
            if (m_HttpClient.LastAuthorizationStatus == true)
            {
                if (m_HttpClient.SsoIdentityProviderIdentifier != null)
                {
                    // Immediately write session into file only in case of SSO-Login
                    // because the session cookie can be re-used.
                    HttpClientProvider.Instance.SaveSsoIdpIdentifierAsync();
                }
                else if (hasUserToken)
                {
                    // The session ID is only valid for an hour in case of username/password authentication.
                    // So it has to be written periodically into a file.
                    HttpClientProvider.Instance.StartPeriodicallySavingCookies();
                }
                // Closing raises Closed, and OnClosedCommand then disposes the web view.
                Close();
            }
        }

        /// <summary>
        /// Disposes the web view when the dialog is closed.
        /// </summary>
        /// <param name="sender">Sender object of the event</param>
        /// <param name="e">Event arguments</param>
        private void OnClosedCommand(object sender, EventArgs e)
        {
            m_WebView?.Dispose();
        }
    }
}
