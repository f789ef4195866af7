/*
 * Static web helpers. GetSource downloads a page after an optional pause and returns it with HTML
 * entities decoded. RemoveUnwantedTags strips every tag except strong, em and u from an HTML
 * fragment while keeping the inner content. OpenWebPage passes a URL to Process.Start.
 */
using HtmlAgilityPack;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace BusinessLayer
{
    public static class BrowserHelper
    {
        public static string GetSource(string url, byte speedExecution = 0)
        {
            // The pause is 1100 ms per unit, so 0 means no wait, 2 means 2.2 s and the byte
            // maximum of 255 means 280.5 s.
            Thread.Sleep(speedExecution * 1100);

            string source = string.Empty;

            using (WebClient client = new WebClient())
            {
                // Pages are decoded in the charset that the response declares; code page 28592,
                // ISO-8859-2 (Central European Latin), is used for pages that declare none.
                client.Encoding = Encoding.GetEncoding(28592);

                byte[] data = client.DownloadData(url);
                // Takes the charset from Content-Type, allowing an optional quote, so "text/html;
                // charset=utf-8" yields "utf-8". A missing header yields an empty string. A name
                // that Encoding.GetEncoding does not know makes the next line throw.
                string charset = Regex.Match(client.ResponseHeaders[HttpResponseHeader.ContentType] ?? string.Empty, @"charset=""?([\w.:-]+)", RegexOptions.IgnoreCase).Groups[1].Value;
                source = (charset.Length > 0 ? Encoding.GetEncoding(charset) : client.Encoding).GetString(data);

                // Entities such as &amp; become plain characters, so callers search text without
                // escapes.
                source = WebUtility.HtmlDecode(source);
            }

            return source;
        }

        /// <summary>
        /// Returns an empty string for null or empty input.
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

            // Nodes are walked breadth-first from the top-level elements and text nodes.
            var nodes = new Queue<HtmlNode>(document.DocumentNode.SelectNodes("./*|./text()"));
            while (nodes.Count > 0)
            {
                var node = nodes.Dequeue();

                var parentNode = node.ParentNode;

                // A disallowed element is unwrapped: its children move in front of it and are
                // queued, then it is removed. Example: "<div><b>x</b></div>" becomes "x", while
                // "<p><strong>y</strong></p>" becomes "<strong>y</strong>".
                if (!acceptableTags.Contains(node.Name) && node.Name != "#text")
                {
                    var childNodes = node.SelectNodes("./*|./text()");

                    if (childNodes != null)
                    {
                        foreach (var child in childNodes)
                        {
                            nodes.Enqueue(child);

                            parentNode.InsertBefore(child, node);
                        }
                    }

                    parentNode.RemoveChild(node);
                }
                else
                {
                    var childNodes = node.SelectNodes("./*|./text()");

                    if (childNodes != null)
                    {
                        foreach (var child in childNodes)
                        {
                            // Children of kept tags are checked too, so a disallowed tag inside
                            // strong, em or u is unwrapped as well.
                            nodes.Enqueue(child);
                        }
                    }
                }
            }
            
            return document.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// What opens depends on how Process.Start resolves the URL string on the platform.
        /// </summary>
        public static void OpenWebPage(string url)
        {
            Process.Start(url);
        }
    }
}
