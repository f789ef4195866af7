// Stand-in for the web search engine that GoogleInternetSearch asks: a proxy on 127.0.0.1 that
// answers https searches for any host (tunnelled through CONNECT, under a certificate of its own)
// with a results page built from the query over its own small corpus, and serves those corpus
// pages over plain http. Everything is sent in ISO-8859-2.
// Usage: SearchEngine PORT CERTIFICATE_FILE (the DER certificate that callers trust is written there)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SearchEngine;

public static class Program
{
    private static readonly Encoding Latin2 = CodePagesEncodingProvider.Instance.GetEncoding(28592)!;
    private static int s_Port;
    private static X509Certificate2 s_Certificate = null!;
    private static Dictionary<string, string> s_Pages = null!;

    public static async Task Main(string[] args)
    {
        s_Port = int.Parse(args[0]);
        s_Certificate = CreateCertificate();
        File.WriteAllBytes(args[1], s_Certificate.Export(X509ContentType.Cert));
        s_Pages = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "corpus"), "*.html")
            .ToDictionary(file => Path.GetFileNameWithoutExtension(file), File.ReadAllText);

        var listener = new TcpListener(IPAddress.Loopback, s_Port);
        listener.Start();
        Console.WriteLine($"Search stand-in on 127.0.0.1:{s_Port}");
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    private static X509Certificate2 CreateCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=search stand-in", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        foreach (var host in new[] { "www.google.pl", "www.google.com", "localhost" }) names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }

    private static async Task Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream stream = client.GetStream();
                var (method, target) = await ReadRequest(stream);
                if (method == "CONNECT")
                {
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                    var tls = new SslStream(stream);
                    await tls.AuthenticateAsServerAsync(s_Certificate);
                    stream = tls;
                    (_, target) = await ReadRequest(stream);
                }
                await Answer(stream, target);
            }
            catch (Exception e) when (e is IOException or AuthenticationException)
            {
            }
        }
    }

    /// <summary>
    /// Reads the request line and headers; the target may be a path or an absolute URL.
    /// </summary>
    private static async Task<(string Method, string Target)> ReadRequest(Stream stream)
    {
        var header = new List<byte>();
        var one = new byte[1];
        while (!(header.Count >= 4 && header[^4] == '\r' && header[^3] == '\n' && header[^2] == '\r' && header[^1] == '\n'))
        {
            if (await stream.ReadAsync(one) == 0) throw new IOException("connection closed");
            header.Add(one[0]);
        }
        var requestLine = Encoding.ASCII.GetString(header.ToArray()).Split("\r\n")[0].Split(' ');
        return (requestLine[0], requestLine[1]);
    }

    private static async Task Answer(Stream stream, string target)
    {
        var uri = new Uri(new Uri("http://127.0.0.1/"), target);
        var status = "200 OK";
        string body;
        if (uri.AbsolutePath == "/search")
        {
            body = ResultsPage(WebUtility.UrlDecode(Regex.Match(uri.Query, @"[?&]q=([^&]*)").Groups[1].Value));
        }
        else if (uri.AbsolutePath.StartsWith("/pages/") && s_Pages.TryGetValue(uri.AbsolutePath.Substring(7), out var page))
        {
            body = page;
        }
        else
        {
            status = "404 Not Found";
            body = "<html><body>Not found</body></html>";
        }

        var content = Latin2.GetBytes(body);
        var head = $"HTTP/1.1 {status}\r\nContent-Type: text/html; charset=ISO-8859-2\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n";
        await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
        await stream.WriteAsync(content);
        await stream.FlushAsync();
    }

    private static string Text(string html) =>
        Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<(title|h1)>.*?</\\1>|<[^>]+>", " ")), @"\s+", " ").Trim();

    /// <summary>
    /// Pages holding any word of the query, most words first. Each result is a title under
    /// h3 class "r" linking through "/url?q=", then a snippet (class "BNeawe"): the query itself
    /// where the page holds it whole, else the text around the first word found.
    /// </summary>
    private static string ResultsPage(string query)
    {
        var words = Regex.Split(query.ToLowerInvariant(), @"\W+").Where(word => word.Length > 2).Distinct().ToList();
        var results = new StringBuilder();
        foreach (var (name, html) in s_Pages
            .Select(page => (page.Key, page.Value))
            .Select(page => (page.Key, page.Value, Hits: words.Count(word => Text(page.Value).ToLowerInvariant().Contains(word))))
            .Where(page => page.Hits > 0)
            .OrderByDescending(page => page.Hits).ThenBy(page => page.Key)
            .Select(page => (page.Key, page.Value)))
        {
            var text = Text(html);
            var at = text.IndexOf(query, StringComparison.OrdinalIgnoreCase);
            if (at < 0) at = words.Select(word => text.ToLowerInvariant().IndexOf(word)).Where(i => i >= 0).Min();
            var start = Math.Max(0, at - 40);
            var snippet = text.Substring(start, Math.Min(text.Length - start, Math.Max(query.Length, 120) + 80));
            var title = Regex.Match(html, "<title>(.*?)</title>").Groups[1].Value;
            results.Append($"<div class=\"g\"><h3 class=\"r\"><a href=\"/url?q=http://127.0.0.1:{s_Port}/pages/{name}&sa=U&ved=0\">{title}</a></h3>\n"
                + $"<div class=\"s\"><div><span class=\"BNeawe s3v9rd\">{WebUtility.HtmlEncode(snippet)}</span></div></div></div>\n");
        }
        return $"<html><head><title>{WebUtility.HtmlEncode(query)} - Search</title></head><body><div id=\"main\">\n{results}</div></body></html>";
    }
}
