/*
 * Reads a document's text, cuts it into chunks and runs one web search per chunk through a local
 * proxy, printing each chunk with the links and percentages the parser finds for it. The
 * process-wide network settings come first so that every later request uses them.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BusinessLayer;
using BusinessLayer.Antiplagiarism;
using BusinessLayers.Enums;
using BusinessLayers.Helpers;
using BusinessLayers.Models;

namespace AntiplagiarismExample
{
    /// <summary>
    /// Usage: AntiplagiarismExample FILE PROXY_PORT CERTIFICATE_FILE [CHUNK_LENGTH]
    /// Reads the file, splits its text into word-aligned chunks, searches each chunk through the
    /// search proxy (trusting only its certificate) and prints the pages that hold it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var certificate = new X509Certificate2(File.ReadAllBytes(args[2]));
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", int.Parse(args[1]));
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // A server is accepted only when its certificate's hash equals the thumbprint of the
            // certificate loaded from the file; the chain errors argument is not consulted.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert != null && cert.GetCertHashString() == certificate.Thumbprint;

            var file = new FileModel { Path = args[0], Encoding = Encoding.UTF8 };
            var helper = new ExtensionHelper().GetFileHelper(file);
            if (helper == null)
            {
                Console.WriteLine("Unsupported file type: " + args[0]);
                return;
            }

            // Splitting and Substring both work on this same cleaned, trimmed string, so the chunk
            // offsets index the text they were computed from.
            var text = AntyplagiateParserModel.CleaningText(helper.GetTextFromFile(file.Path)).Trim();
            // The chunk length is 100 when no fourth argument is given; a fourth argument that is
            // not a number makes int.Parse throw.
            foreach (var chunk in Extensions.SplitSentence(text, ' ', args.Length > 3 ? int.Parse(args[3]) : 100))
            {
                var sentence = text.Substring(chunk.Start, chunk.Length).Trim();
                var search = new GoogleInternetSearch(CultureEnum.PL);
                search.Search(sentence, 0);
                Console.WriteLine("\"" + sentence + "\"");
                foreach (var result in new AntyplagiateParserModel(search).GetPlagiarisms())
                {
                    Console.WriteLine($"    {result.PercentageValue,3} %  {result.Link}");
                }
            }
        }
    }
}
