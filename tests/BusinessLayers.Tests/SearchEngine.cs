/*
 * Collection fixture for the "search" tests: starts the local search server as a separate dotnet
 * process, routes WebRequest traffic through it as a proxy and trusts only its certificate, then
 * kills the process on dispose. The proxy and the validation callback are process-wide settings,
 * so they hold for every test in the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Xunit;

namespace BusinessLayers.Tests
{
    /// <summary>
    /// Starts the search stand-in from stubs/ on a free port and points WebClient at it: the proxy
    /// setting, and trust in the stand-in's own certificate only.
    /// </summary>
    public class SearchEngine : IDisposable
    {
        public static readonly string Root = FindRoot();

        private readonly Process m_Process;

        public int Port { get; }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "SearchEngine"))) dir = dir.Parent;
            return dir.FullName;
        }

        public SearchEngine()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var certificateFile = Path.GetTempFileName();
            File.Delete(certificateFile);
            var engine = Path.Combine(Root, "stubs", "SearchEngine", "bin", "Debug", "net10.0", "SearchEngine.dll");
            m_Process = Process.Start(new ProcessStartInfo("dotnet", $"\"{engine}\" {Port} \"{certificateFile}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The server prints its first line only after writing the certificate file and
            // starting to listen, so this read makes the certificate load below safe to run in
            // order.
            m_Process.StandardOutput.ReadLine();

            var certificate = new X509Certificate2(File.ReadAllBytes(certificateFile));
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Both values are SHA-1 hex strings, so only the server's own certificate passes.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert != null && cert.GetCertHashString() == certificate.Thumbprint;
        }

        public void Dispose()
        {
            m_Process.Kill();
            m_Process.WaitForExit();
        }
    }

    [CollectionDefinition("search")]
    public class SearchCollection : ICollectionFixture<SearchEngine> { }
}
