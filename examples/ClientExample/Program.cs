/*
 * Signs in to a server, with the company step before the user step, and then reads server details,
 * one document and the status of a queued job through a service client built on the same client.
 * It signs out at the end, and both passwords go out only as hashes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Ralvolio.Client;

namespace ClientExample
{
    /// <summary>
    /// Usage: ClientExample URL USER PASSWORD [COMPANY_PASSWORD]
    /// Signs in, then reads the server info, document 1 and the status of a job that it queues.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Returns the SHA-256 of the UTF-8 text as 64 lowercase hex digits: BitConverter gives
        /// pairs such as "AB-CD", then the dashes are dropped and the case lowered.
        /// </summary>
        private static string Hash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }

        public static async Task Main(string[] args)
        {
            var url = new Uri(args[0]);
            var environment = Path.Combine(Path.GetTempPath(), "ralvolio-client-example");
            var client = HttpClientProvider.Instance.GetHttpClient(args[1], environment, url);

            if (await client.IsCompanyLoginRequiredAsync())
            {
                // Without a fourth argument, the hash of an empty string is sent.
                await client.AcquireCompanyLoginAuthenticationCookieAsync(Hash(args.Length > 3 ? args[3] : ""));
            }
            // The user step runs only when the server does not already count this client as signed
            // in.
            if (!await client.IsAuthorizedAsync())
            {
                await client.AcquireUserLoginAuthenticationCookieAsync(Hash(args[2]));
            }
            Console.WriteLine($"Signed in as {client.UserName}: {await client.IsAuthorizedAsync()}");
            Console.WriteLine("Server version: " + await client.GetServerVersionAsync());

            var service = new ServiceClient(url.AbsoluteUri, client);
            var info = await service.ApplicationServerInfo.Request().GetAsync();
            Console.WriteLine($"Server info: {info.ProductName} {info.Version}, {info.Copyright}");

            var document = await service.DokV[1].Request().GetAsync();
            Console.WriteLine($"Document 1: {document.FileName}: {Encoding.UTF8.GetString(document.Content)}");

            // The returned job id is what the status request below looks up.
            var jobId = await service.Task.Enqueue("report").Request(null).PostAsync("{\"year\":2026}");
            var status = await service.Task.Status(jobId).Request().GetAsync();
            Console.WriteLine($"Job {status.JobId} of task report: {status.State}, arguments {status.Arguments}");

            await client.LogoutAsync();
            HttpClientProvider.Instance.Dispose();
        }
    }
}
