/*
 * End-to-end tests of the PdfToWordExample site. The Site fixture launches the site's start.sh on
 * a free port with RALVOLIO_WORD_LOG set to a temp file and polls the form page until it answers;
 * each test then posts WebForm1 as a browser would and checks the site's docs folder and that log
 * file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace PdfToWordExample.Tests
{
    /// <summary>
    /// Serves the site through its start command on a free port, as its users do.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public readonly string Folder;
        /// <summary>
        /// Created empty by GetTempFileName; the upload test waits for the site to write into it
        /// the path of the Word file it hands on.
        /// </summary>
        public readonly string WordLog = Path.GetTempFileName();
        public readonly Uri Page;
        private readonly Process m_Start;

        public Site()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "PdfToWordExample"))) dir = dir.Parent;
            Folder = Path.Combine(dir.FullName, "PdfToWordExample");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // setsid puts the script in a new session whose process group id is its pid, so
            // Dispose can signal the whole group, including whatever start.sh launched.
            var info = new ProcessStartInfo("setsid", $"bash \"{Path.Combine(Folder, "start.sh")}\" {port}") { UseShellExecute = false };
            info.EnvironmentVariables["RALVOLIO_WORD_LOG"] = WordLog;
            m_Start = Process.Start(info);
            Page = new Uri($"http://127.0.0.1:{port}/WebForm1.aspx");

            using (var client = new HttpClient())
            {
                // Up to 240 tries half a second apart, about two minutes, for the site to come up.
                for (var i = 0; i < 240; i++)
                {
                    try
                    {
                        // While nothing listens yet, the failed request surfaces through Result as
                        // an AggregateException, which is swallowed so the loop retries.
                        if (client.GetAsync(Page).Result.IsSuccessStatusCode) return;
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(500);
                }
            }
            throw new InvalidOperationException("The site did not start.");
        }

        public void Dispose()
        {
            // The negative pid names the process group, so TERM reaches the script and its
            // children; the wait below is capped at 10 s.
            Process.Start("kill", "-TERM -- -" + m_Start.Id).WaitForExit();
            m_Start.WaitForExit(10000);
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        private readonly Site m_Site;

        public SiteTests(Site site)
        {
            m_Site = site;
        }

        private string[] Docs() => Directory.GetFiles(Path.Combine(m_Site.Folder, "docs")).Where(f => !f.EndsWith(".gitignore")).ToArray();

        /// <summary>
        /// Fetches the page and posts it back with its hidden fields, the button and, if given, a file.
        /// </summary>
        private async Task<HttpResponseMessage> PostAsync(byte[] pdf)
        {
            using (var client = new HttpClient())
            {
                var page = await client.GetStringAsync(m_Site.Page);
                var form = new MultipartFormDataContent();
                // Web Forms reads back on postback the hidden fields it rendered, such as the view
                // state; the pattern relies on the type, name, id, value attribute order.
                foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
                {
                    form.Add(new StringContent(WebUtility.HtmlDecode(hidden.Groups[2].Value)), hidden.Groups[1].Value);
                }
                // Without a PDF an empty file part with an empty file name is still sent, as a
                // browser does for an empty file input.
                var file = new ByteArrayContent(pdf ?? new byte[0]);
                // The quotes are part of the values so the header reads name="fuloadpdf" with a
                // quoted file name.
                file.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"fuloadpdf\"", FileName = pdf == null ? "\"\"" : "\"report.pdf\"" };
                form.Add(file);
                form.Add(new StringContent("Convert to Word"), "btnConvertPdf");
                return await client.PostAsync(m_Site.Page, form);
            }
        }

        [Fact]
        public async Task AnUploadedPdfBecomesAWordFileHandedToWord()
        {
            var builder = new PdfDocumentBuilder();
            var page = builder.AddPage(595, 842);
            page.AddText("Quarterly report: sales grew by 12 percent.", 12, new PdfPoint(50, 700), builder.AddStandard14Font(Standard14Font.Helvetica));
            var before = Docs();

            var response = await PostAsync(builder.Build());

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var added = Docs().Except(before).ToArray();
            var word = Assert.Single(added, f => f.EndsWith(".doc"));
            Assert.Single(added, f => f.EndsWith(".pdf") && Path.GetFileNameWithoutExtension(f) == Path.GetFileNameWithoutExtension(word));
            // Despite its .doc extension the file has to open as an Open XML word document.
            using (var document = WordprocessingDocument.Open(word, false))
            {
                Assert.Equal("Quarterly report: sales grew by 12 percent.", document.MainDocumentPart.Document.Body.InnerText.Trim());
            }
            // Up to 100 polls 50 ms apart, about 5 s, since the log may be written after the
            // response has come back.
            for (var i = 0; i < 100 && File.ReadAllText(m_Site.WordLog).Length == 0; i++) await Task.Delay(50);
            Assert.Equal(word, File.ReadAllText(m_Site.WordLog).Trim());
            // The added files are deleted so the docs folder is as before for the other test.
            Array.ForEach(added, File.Delete);
        }

        [Fact]
        public async Task APostWithoutAFileStoresNothing()
        {
            var before = Docs();
            var response = await PostAsync(null);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(before, Docs());
        }
    }
}
