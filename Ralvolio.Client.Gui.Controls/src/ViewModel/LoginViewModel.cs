/*
 * Holds the login dialog's state as bindable properties and exposes its actions as commands whose
 * can-execute checks read IsServerAvailable, IsLoggedIn and IsBusy. OnLoadedCommand has to run
 * first: it takes the client from HttpClientProvider.Instance, asks the server whether a company
 * login is needed and whether the session is authorized, and builds WarningText. Login, logout and
 * the QR code then reuse that client, and saved cookies are kept and deleted through the same
 * provider. Load, login and logout set IsBusy while they run, which disables the commands guarded
 * by it.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Ralvolio.Client.Gui.Controls.Dialog;
using Ralvolio.Client.Gui.Controls.Translations;

namespace Ralvolio.Client.Gui.Controls.ViewModel
{
    /// <summary>
    /// The sign-in flow of the login dialog: server state on load, company and user login, logout,
    /// saved credentials, a QR code for another device and the server's page in the browser. Where
    /// an SSO identity provider is stored, login and logout go through the web login dialog.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// With m_EnvironmentPath and m_Url, selects the client that HttpClientProvider hands out
        /// on load.
        /// </summary>
        private readonly string m_UserName;
        private readonly string m_EnvironmentPath;
        private readonly Uri m_Url;
        /// <summary>
        /// Both mismatch flags only add warning paragraphs in OnLoadedAsync, whether or not the
        /// server answered.
        /// </summary>
        private readonly bool m_HasDatabaseMismatch;
        private readonly bool m_HasProgramVersionMismatch;
        /// <summary>
        /// Replaces the [RALVOLIO_SERVER_NAME] placeholder in warnings and is passed on to
        /// WebLoginDialog.
        /// </summary>
        private readonly string m_ServerProductName;
        private readonly string m_LiveProductName;
        private readonly string m_ClientType;
        /// <summary>
        /// Owner of every message box and dialog shown here; closed after a successful login.
        /// </summary>
        private readonly Window m_Window;
        /// <summary>
        /// Null until OnLoadedAsync assigns it. IsServerAvailable and IsLoggedIn only turn true
        /// after that assignment, so the guards of login, logout and the QR code keep those paths
        /// from running without it.
        /// </summary>
        private HttpClient m_HttpClient;

        public LoginViewModel(string userName, string environmentPath, string displayName, Uri url, bool hasDatabaseMismatch, bool hasProgramVersionMismatch, string serverProductName, string liveProductName, string clientType, Window window)
        {
            m_UserName = userName;
            m_EnvironmentPath = environmentPath;
            DisplayName = displayName;
            m_Url = url;
            m_HasDatabaseMismatch = hasDatabaseMismatch;
            m_HasProgramVersionMismatch = hasProgramVersionMismatch;
            m_ServerProductName = serverProductName;
            m_LiveProductName = liveProductName;
            m_ClientType = clientType;
            m_Window = window;

            // No can-execute condition: every run fetches the client again and rebuilds
            // WarningText from scratch.
            OnLoadedCommand = new RelayCommand(async param => await OnLoadedAsync());
            LogInCommand = new RelayCommand(async param => await LogInAsync(), param => IsServerAvailable && !IsLoggedIn && !IsBusy);
            LogOutCommand = new RelayCommand(async param => await LogOutAsync(), param => IsLoggedIn && !IsBusy);
            DeleteLoginCredentialsCommand = new RelayCommand(param => DeleteLoginCredentials(), param => !IsBusy);
            ShowQrCodeCommand = new RelayCommand(param => ShowQrCode(), param => IsLoggedIn && !IsBusy);
            // Unlike the other guarded commands, this one stays enabled while IsBusy is true.
            OpenBrowserCommand = new RelayCommand(param => Process.Start(m_Url.AbsoluteUri), param => IsLoggedIn);
        }

        /// <summary>
        /// Read from Strings when the instance is created; a later change of the resources does not
        /// update these values.
        /// </summary>
        public string UserNameLabel { get; } = Strings.UserNameLabel;
        public string PasswordLabel { get; } = Strings.PasswordLabel;
        public string CompanyPasswordLabel { get; } = Strings.CompanyPasswordLabel;
        public string StayLoggedInLabel { get; } = Strings.StayLoggedInLabel;
        public string LogInButtonLabel { get; } = Strings.LogInButtonLabel;
        public string LogOutButtonLabel { get; } = Strings.LogOutButtonLabel;
        public string DeleteLoginCredentialsButtonLabel { get; } = Strings.DeleteLoginCredentialsButtonLabel;
        public string QrCodeForRalvolioAppButtonLabel { get; } = Strings.QrCodeForRalvolioAppButtonLabel;
        public string ShowQrCodeButtonLabel { get; } = Strings.ShowQrCodeButtonLabel;
        public string OpenBrowserButtonLabel { get; } = Strings.OpenBrowserButtonLabel;
        public string YouCanCreateQrCodeText { get; } = Strings.YouCanCreateQrCodeAndLogInOnOtherDevice;
        public string YouAreLoggedInText { get; } = Strings.YouAreLoggedInAndCanOpenBrowserText;

        /// <summary>
        /// The name shown for the user who signs in.
        /// </summary>
        public string DisplayName { get; }

        public ICommand OnLoadedCommand { get; }
        public ICommand LogInCommand { get; }
        public ICommand LogOutCommand { get; }
        public ICommand DeleteLoginCredentialsCommand { get; }
        public ICommand ShowQrCodeCommand { get; }
        public ICommand OpenBrowserCommand { get; }

        private string m_Password;
        /// <summary>
        /// Emptied in LogInAsync's finally block after every attempt, success or failure, which
        /// also clears a bound field through PropertyChanged.
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; OnPropertyChanged(nameof(Password)); }
        }

        private string m_CompanyPassword;
        /// <summary>
        /// Only hashed and sent while IsCompanyPasswordRequired is true.
        /// </summary>
        public string CompanyPassword
        {
            get { return m_CompanyPassword; }
            set { m_CompanyPassword = value; OnPropertyChanged(nameof(CompanyPassword)); }
        }

        private bool m_StayLoggedIn;
        /// <summary>
        /// Read only on the password path of LogInAsync; when an SSO identifier is stored it has no
        /// effect.
        /// </summary>
        public bool StayLoggedIn
        {
            get { return m_StayLoggedIn; }
            set { m_StayLoggedIn = value; OnPropertyChanged(nameof(StayLoggedIn)); }
        }

        private bool m_IsCompanyPasswordRequired;
        /// <summary>
        /// Comes from the server on load and is reset once the company cookie is acquired, so a
        /// retry after a failed user login skips the company step.
        /// </summary>
        public bool IsCompanyPasswordRequired
        {
            get { return m_IsCompanyPasswordRequired; }
            private set { m_IsCompanyPasswordRequired = value; OnPropertyChanged(nameof(IsCompanyPasswordRequired)); }
        }

        private bool m_IsServerAvailable;
        public bool IsServerAvailable
        {
            get { return m_IsServerAvailable; }
            private set { m_IsServerAvailable = value; OnPropertyChanged(nameof(IsServerAvailable)); }
        }

        private bool m_IsLoggedIn;
        public bool IsLoggedIn
        {
            get { return m_IsLoggedIn; }
            // Raises IsLoggedOut too, since that property is derived from this one and has no
            // setter of its own.
            private set { m_IsLoggedIn = value; OnPropertyChanged(nameof(IsLoggedIn)); OnPropertyChanged(nameof(IsLoggedOut)); }
        }

        public bool IsLoggedOut => !IsLoggedIn;

        private bool m_IsBusy;
        public bool IsBusy
        {
            get { return m_IsBusy; }
            // InvalidateRequerySuggested asks WPF's CommandManager to re-evaluate can-execute, so
            // guarded buttons follow IsBusy at once.
            private set { m_IsBusy = value; OnPropertyChanged(nameof(IsBusy)); CommandManager.InvalidateRequerySuggested(); }
        }

        private string m_WarningText = string.Empty;
        /// <summary>
        /// The server, database and version warnings, one a paragraph; empty when there is none.
        /// </summary>
        public string WarningText
        {
            get { return m_WarningText; }
            private set { m_WarningText = value; OnPropertyChanged(nameof(WarningText)); OnPropertyChanged(nameof(HasWarning)); }
        }

        public bool HasWarning => !string.IsNullOrEmpty(WarningText);

        /// <summary>
        /// Example: with m_ServerProductName "Main", "[RALVOLIO_SERVER_NAME] is down" becomes "Main
        /// is down"; a null product name removes the placeholder, as string.Replace does with a
        /// null replacement.
        /// </summary>
        private string WithServerName(string text) => text.Replace("[RALVOLIO_SERVER_NAME]", m_ServerProductName);

        /// <summary>
        /// Passwords travel as the lowercase hex SHA-256 of their UTF-8 text.
        /// </summary>
        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
            {
                // ComputeHash yields 32 bytes; BitConverter writes them as 95 characters like
                // "AB-0F-…", removing the dashes leaves 64 and the result is lowercased. A null
                // password is hashed as the empty string.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty))).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// AnErrorOccured followed by the error's message.
        /// </summary>
        private void ShowError(System.Exception e)
        {
            MessageBox.Show(m_Window, Strings.AnErrorOccured + Environment.NewLine + Environment.NewLine + e.Message, Strings.Information, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private async Task OnLoadedAsync()
        {
            // Set before the first await, so the guarded commands are disabled during the whole
            // load.
            IsBusy = true;
            var warnings = new StringBuilder();
            try
            {
                m_HttpClient = HttpClientProvider.Instance.GetHttpClient(m_UserName, m_EnvironmentPath, m_Url);
                // Asked first: if it throws HttpRequestException, the server counts as unavailable
                // and the authorization check below is skipped.
                IsCompanyPasswordRequired = await m_HttpClient.IsCompanyLoginRequiredAsync();
                // Reached only when the company-login query succeeded.
                IsServerAvailable = true;
                try
                {
                    IsLoggedIn = await m_HttpClient.IsAuthorizedAsync();
                }
                catch (HttpRequestException)
                {
                    // A session of another user counts as not signed in.
                    IsLoggedIn = false;
                }
            }
            catch (HttpRequestException)
            {
                IsServerAvailable = false;
                warnings.AppendLine(WithServerName(Strings.RalvolioServerNotAvailableText));
            }

            // Appended after the availability check, so a mismatch warning follows the server
            // warning when both apply.
            if (m_HasDatabaseMismatch)
            {
                warnings.AppendLine(WithServerName(Strings.DatabaseMismatchWarningText));
            }
            if (m_HasProgramVersionMismatch)
            {
                warnings.AppendLine(WithServerName(Strings.VersionMismatchWarningText));
            }
            // Trim drops the line break that AppendLine leaves after the last warning; with no
            // warnings the text is empty and HasWarning turns false.
            WarningText = warnings.ToString().Trim();
            IsBusy = false;
        }

        /// <summary>
        /// Read from the provider on every access, so login and logout see the identifier current
        /// at that moment.
        /// </summary>
        private string StoredSsoIdpIdentifier => HttpClientProvider.Instance.ReadSsoIdpIdentifier();

        private async Task LogInAsync()
        {
            IsBusy = true;
            try
            {
                if (IsCompanyPasswordRequired)
                {
                    await m_HttpClient.AcquireCompanyLoginAuthenticationCookieAsync(Hash(CompanyPassword));
                    // Only reached when the company cookie call returned without throwing.
                    IsCompanyPasswordRequired = false;
                }

                var ssoIdpIdentifier = StoredSsoIdpIdentifier;
                if (!string.IsNullOrEmpty(ssoIdpIdentifier))
                {
                    // ShowDialog blocks until the web dialog closes; the outcome is read from the
                    // client afterwards, not from the dialog.
                    new WebLoginDialog(m_HttpClient, m_ServerProductName, m_EnvironmentPath, m_ClientType, false, ssoIdpIdentifier) { Owner = m_Window }.ShowDialog();
                    // Any status other than true, such as a cancelled web login, leaves IsLoggedIn
                    // false and the window open.
                    IsLoggedIn = m_HttpClient.LastAuthorizationStatus == true;
                }
                else
                {
                    await m_HttpClient.AcquireUserLoginAuthenticationCookieAsync(Hash(Password));
                    // Set only when the cookie call returned without throwing; a rejected password
                    // goes to the catch below.
                    IsLoggedIn = true;
                    if (StayLoggedIn)
                    {
                        HttpClientProvider.Instance.StartPeriodicallySavingCookies();
                    }
                }

                if (IsLoggedIn)
                {
                    // Closes only on success, so a failure or cancellation leaves the user in the
                    // dialog to try again.
                    m_Window.Close();
                }
            }
            catch (System.Exception e)
            {
                // Covers the company step too; if that step failed, IsCompanyPasswordRequired
                // stays true for the next attempt.
                ShowError(e);
            }
            finally
            {
                Password = string.Empty;
                IsBusy = false;
            }
        }

        private async Task LogOutAsync()
        {
            // Declining returns before IsBusy is touched, so nothing changes.
            if (MessageBox.Show(m_Window, Strings.LogOutAndDeleteAllLoginCredentialsText, Strings.Information, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            IsBusy = true;
            var ssoIdpIdentifier = StoredSsoIdpIdentifier;
            if (!string.IsNullOrEmpty(ssoIdpIdentifier))
            {
                new WebLoginDialog(m_HttpClient, m_ServerProductName, m_EnvironmentPath, m_ClientType, true, ssoIdpIdentifier) { Owner = m_Window }.ShowDialog();
            }
            else
            {
                await m_HttpClient.LogoutAsync();
            }
            // Runs on both paths, so saved cookies are removed after a web logout as well.
            HttpClientProvider.Instance.DeleteSavedCookies();
            // Set regardless of how the web logout dialog ended.
            IsLoggedIn = false;
            IsBusy = false;
        }

        private void DeleteLoginCredentials()
        {
            if (MessageBox.Show(m_Window, Strings.DeleteAllSavedLoginCredentialsText, Strings.Information, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // Checked first so the user gets a distinct message when there is nothing to delete.
            if (!HttpClientProvider.Instance.DoSavedCookiesExist())
            {
                MessageBox.Show(m_Window, Strings.NoSavedLoginCredentialsText, Strings.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Only removes the saved cookies; IsLoggedIn and the current session are left as they
            // are.
            HttpClientProvider.Instance.DeleteSavedCookies();
            MessageBox.Show(m_Window, Strings.StoredLoginCredentialsDeleted, Strings.Information, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// The code carries the server's URL with a use-once token, new for every load of the code.
        /// </summary>
        private void ShowQrCode()
        {
            try
            {
                // QrDialog gets a factory, not a URL, so every call of it requests a new token.
                // The token is escaped with Uri.EscapeDataString before it follows "?token=": a
                // token a+b/c is appended as a%2Bb%2Fc. GetAwaiter().GetResult() rethrows the
                // original exception rather than an AggregateException.
                var qrDialog = new QrDialog(() => m_Url.AbsoluteUri + "?token=" + Uri.EscapeDataString(m_HttpClient.AcquireUseOnceTokenAsync().GetAwaiter().GetResult()),
                    TimeSpan.FromMinutes(2), m_LiveProductName, m_Window);
                qrDialog.ShowDialog();
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is caught and shown; the unwrapped rethrow above is
                // what lets this catch match it.
                ShowError(e);
            }
        }
    }
}
