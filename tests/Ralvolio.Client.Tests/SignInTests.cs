/*
 * Covers the sign-in lifecycle of the client that HttpClientProvider.Instance hands out: company
 * login and then user login with SHA-256 hashes of the passwords, logout, and how cookies and the
 * SSO identity provider identifier are saved and restored under the environment directory. The
 * provider keeps the first client it creates and returns it on later calls, so each test that
 * needs a new client calls DiscardHttpClient first. Saving runs in the background, and the tests
 * poll for it with Server.WaitUntil.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Ralvolio.Client.Tests
{
    [Collection("server")]
    public class SignInTests
    {
        private readonly Server m_Server;

        public SignInTests(Server server)
        {
            m_Server = server;
        }

        [Fact]
        public async Task CompanyAndUserLoginThenLogout()
        {
            HttpClientProvider.Instance.DiscardHttpClient();
            var client = HttpClientProvider.Instance.GetHttpClient("anna", Server.NewEnvironment(), m_Server.Url);
            // A second call with a different environment directory still returns the same
            // instance. The provider ignores new arguments until its client is discarded.
            Assert.Same(client, HttpClientProvider.Instance.GetHttpClient("anna", Server.NewEnvironment(), m_Server.Url));

            Assert.True(await client.IsCompanyLoginRequiredAsync());
            Assert.True(await client.IsUserLoginRequiredAsync());
            // A wrong company password is rejected. The 401 status ends up in the
            // HttpRequestException message. Server.Hash sends the lowercase hex SHA-256 of the
            // password.
            var wrongCompany = await Assert.ThrowsAsync<HttpRequestException>(() => client.AcquireCompanyLoginAuthenticationCookieAsync(Server.Hash("guess")));
            Assert.Contains("Http status code: 401", wrongCompany.Message);
            await client.AcquireCompanyLoginAuthenticationCookieAsync(Server.Hash("firm"));
            Assert.False(await client.IsCompanyLoginRequiredAsync());

            var wrongUser = await Assert.ThrowsAsync<HttpRequestException>(() => client.AcquireUserLoginAuthenticationCookieAsync(Server.Hash("guess")));
            Assert.Contains("Http status code: 401", wrongUser.Message);
            // A failed user login leaves the client unauthorized, even though the company login
            // succeeded.
            Assert.False(await client.IsAuthorizedAsync());
            await client.AcquireUserLoginAuthenticationCookieAsync(Server.Hash("secret"));
            Assert.True(await client.IsAuthorizedAsync());
            Assert.False(await client.IsUserLoginRequiredAsync());
            Assert.True(client.UserCanLive);
            // This user signs in without an identity provider, so no SSO identifier is set.
            Assert.Null(client.SsoIdentityProviderIdentifier);

            await client.LogoutAsync();
            Assert.False(await client.IsAuthorizedAsync());
            // LastAuthorizationStatus holds the result of the last IsAuthorizedAsync check, which
            // ran after logout and returned false.
            Assert.False(client.LastAuthorizationStatus);
        }

        [Fact]
        public async Task ASessionOfAnotherUserCountsAsNotAuthorized()
        {
            var anna = await m_Server.SignInAsync("anna", "secret");
            // The session cookie of the first signed-in user is taken from its cookie collection.
            var session = anna.AuthorizationCookieCollection["JSESSIONID"];

            HttpClientProvider.Instance.DiscardHttpClient();
            var ben = HttpClientProvider.Instance.GetHttpClient("ben", Server.NewEnvironment(), m_Server.Url);
            // Another user's client refuses to take over that session. The error says the session
            // belongs to another user, and the client stays unauthorized.
            var e = await Assert.ThrowsAsync<HttpRequestException>(() => ben.SetUserAuthenticationCookieAsync(session));
            Assert.Contains("another user", e.Message);
            Assert.False(ben.LastAuthorizationStatus);
        }

        [Fact]
        public async Task SavedCookiesAreRestoredByTheNextClientAndDeletedWhenUnusable()
        {
            var environment = Server.NewEnvironment();
            await m_Server.SignInAsync("anna", "secret", environment);
            // Signing in does not save cookies by itself. They are saved only once periodic saving
            // has been started.
            Assert.False(HttpClientProvider.Instance.DoSavedCookiesExist());
            HttpClientProvider.Instance.StartPeriodicallySavingCookies();
            // WaitUntil polls up to 100 times, 50 ms apart, so the cookies must be saved within
            // about 5 seconds.
            await Server.WaitUntil(() => HttpClientProvider.Instance.DoSavedCookiesExist());

            HttpClientProvider.Instance.DiscardHttpClient();
            // A new client for the same environment directory loads the saved cookies and is
            // authorized without signing in.
            var restored = HttpClientProvider.Instance.GetHttpClient("anna", environment, m_Server.Url);
            Assert.True(await restored.IsAuthorizedAsync());

            HttpClientProvider.Instance.DeleteSavedCookies();
            Assert.False(HttpClientProvider.Instance.DoSavedCookiesExist());

            var cookieFile = Path.Combine(environment, "Ralvolio.Client", "RalvolioServerCookies.bin");
            // Two stray bytes make the cookie file unreadable. Creating the next client deletes
            // that file and starts unauthorized.
            File.WriteAllBytes(cookieFile, new byte[] { 1, 2 });
            HttpClientProvider.Instance.DiscardHttpClient();
            var fresh = HttpClientProvider.Instance.GetHttpClient("anna", environment, m_Server.Url);
            Assert.False(File.Exists(cookieFile));
            Assert.False(await fresh.IsAuthorizedAsync());
        }

        [Fact]
        public async Task TheSsoIdentifierIsSavedReadAndDroppedAtLogout()
        {
            var client = await m_Server.SignInAsync("sso", "pw");
            // The identifier is not written at sign-in. It is saved only by
            // SaveSsoIdpIdentifierAsync, so the test polls until the file holds "azure".
            Assert.Null(HttpClientProvider.Instance.ReadSsoIdpIdentifier());
            HttpClientProvider.Instance.SaveSsoIdpIdentifierAsync();
            await Server.WaitUntil(() => HttpClientProvider.Instance.ReadSsoIdpIdentifier() == "azure");
            Assert.Equal("azure", client.SsoIdentityProviderIdentifier);

            await client.LogoutAsync();
            // Logging out also removes the saved identifier.
            Assert.Null(HttpClientProvider.Instance.ReadSsoIdpIdentifier());
        }

        [Fact]
        public async Task ServerFactsNeedTheirAnswers()
        {
            var client = await m_Server.SignInAsync("anna", "secret");
            // A use-once token is 32 lowercase hex characters.
            Assert.Matches("^[0-9a-f]{32}$", await client.AcquireUseOnceTokenAsync());
            Assert.Equal("RALVOLIO-DEMO-DB-0001", await client.GetDatabaseIdentifierAsync());
            Assert.Equal("24.2.1150", await client.GetServerVersionAsync());

            await client.LogoutAsync();
            // Once logged out, asking for a token fails, and the message names the use-once token.
            var e = await Assert.ThrowsAsync<HttpRequestException>(() => client.AcquireUseOnceTokenAsync());
            Assert.Contains("use-once token", e.Message);
        }

        [Fact]
        public void AMissingUrlOrEnvironmentIsRefused()
        {
            HttpClientProvider.Instance.DiscardHttpClient();
            // A null URL and a blank environment directory are both refused with
            // HttpRequestException.
            Assert.Throws<HttpRequestException>(() => HttpClientProvider.Instance.GetHttpClient("anna", "env", null));
            Assert.Throws<HttpRequestException>(() => HttpClientProvider.Instance.GetHttpClient("anna", " ", m_Server.Url));
            var e = Assert.Throws<HttpRequestException>(() => HttpClientProvider.Instance.GetHttpClient("anna", null, m_Server.Url));
            // A null environment is refused too, with the ArgumentNullException kept as the inner
            // exception.
            Assert.IsType<ArgumentNullException>(e.InnerException);
        }
    }
}
