using HtmlAgilityPack;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace BusinessLayer
{
    /// <summary>
    /// Downloads web pages, strips HTML markup and opens links in the default browser.
    /// </summary>
    public static class BrowserHelper
    {
        public static string GetSource(string url, byte speedExecution = 0)
        {
            // Blocks the thread for 1.1 s per unit of speedExecution; for example, 3 waits 3300
            // ms. Zero means no wait.
            Thread.Sleep(speedExecution * 1100);

            string source = string.Empty;

            using (WebClient client = new WebClient())
            {
                // Code page 28592 is ISO-8859-2, so pages are decoded as Central European Latin
                // text whatever charset they declare.
                client.Encoding = Encoding.GetEncoding(28592);

                source = client.DownloadString(url);

                // Entities are decoded after download, so the result is no longer valid HTML for
                // later parsing.
                source = WebUtility.HtmlDecode(source);
            }

            return source;
        }

        /// <summary>
        /// Removes every element except strong, em and u, keeping their text and children in place.
        /// </summary>
        public static string RemoveUnwantedTags(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            var document = new HtmlDocument();
            document.LoadHtml(data);

            var acceptableTags = new String[] { "strong", "em", "u" };

            // SelectNodes returns null when there are no nodes, and the Queue constructor then
            // throws.
            var nodes = new Queue<HtmlNode>(document.DocumentNode.SelectNodes("./*|./text()"));
            while (nodes.Count > 0)
            {
                var node = nodes.Dequeue();

                var parentNode = node.ParentNode;

                if (!acceptableTags.Contains(node.Name) && node.Name != "#text")
                {
                    var childNodes = node.SelectNodes("./*|./text()");

                    if (childNodes != null)
                    {
                        foreach (var child in childNodes)
                        {
                            // Moved children are queued as well, so disallowed tags at any depth
                            // get unwrapped.
                            nodes.Enqueue(child);

                            parentNode.InsertBefore(child, node);
                        }
                    }

                    parentNode.RemoveChild(node);
                }
            }
            
            return document.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// Opens the URL with the shell's default handler.
        /// </summary>
        public static void OpenWebPage(string url)
        {
            Process.Start(url);
        }
    }
}
