using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using RalvolioServer;
using Xunit;

namespace Ralvolio.Client.Tests
{
    /// <summary>
    /// The stand-in server on a free port, with users anna (secret), ben (pw) and sso (pw, signs in
    /// through the identity provider "azure"), and the company password "firm".
    /// </summary>
    public class Server : IDisposable
    {
        public StandInServer StandIn { get; } = new StandInServer(new[] { "anna:secret", "ben:pw", "sso:pw:azure" }, "firm");

        public Uri Url { get; }

        public Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            StandIn.Start(port);
            Url = new Uri($"http://127.0.0.1:{port}/");
        }

        public static string Hash(string text) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        public static string NewEnvironment() => Directory.CreateTempSubdirectory("ralvolio-env").FullName;

        /// <summary>
        /// Signs in as a caller does: company login when required, then user login.
        /// </summary>
        public async Task<HttpClient> SignInAsync(string user, string password, string environment = null)
        {
            HttpClientProvider.Instance.DiscardHttpClient();
            var client = HttpClientProvider.Instance.GetHttpClient(user, environment ?? NewEnvironment(), Url);
            if (await client.IsCompanyLoginRequiredAsync()) await client.AcquireCompanyLoginAuthenticationCookieAsync(Hash("firm"));
            await client.AcquireUserLoginAuthenticationCookieAsync(Hash(password));
            return client;
        }

        public static async Task WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            HttpClientProvider.Instance.DiscardHttpClient();
            StandIn.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<Server> { }
}
