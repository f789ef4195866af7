/*
 * Google implementation of IInternetSearch. The constructor picks google.com or google.pl from the
 * culture. Search URL-encodes the phrase, stores it with the query URL and downloads the result
 * page into Html through BrowserHelper.GetSource. GetLinks then reads result anchors under h3
 * elements of class "r" and cuts target URLs out of their hrefs. The two Extract methods pull a
 * target URL from a single href or a single result node.
 */
using BusinessLayer.Abstracts;

using BusinessLayers.Enums;

using HtmlAgilityPack;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;

namespace BusinessLayer
{
    public class GoogleInternetSearch : IInternetSearch
    {
        const string GoogleUrlPrefix = "/url?q=";
        const string GoogleUrlAdditionalQueryString = "&sa=";

        private readonly string _baseUrl;

        public string Html { get; set; }

        public string SearchText { get; set; }

        public string Url { get; set; }

        public string ClassNameCssForText { get; set; } = "s";

        public GoogleInternetSearch(CultureEnum culture)
        {
            var address = GetAddressUrl(culture);
            this._baseUrl = "https://www.google." + address;
        }

        public void Search(string text, byte speedExecution)
        {
            SearchText = text;
            // Html is cleared before downloading, so if GetSource throws, Html no longer holds the
            // previous query's page.
            Html = string.Empty;
            Url = _baseUrl + "/search?q=" + HttpUtility.UrlEncode(text);

            Html = BrowserHelper.GetSource(Url, speedExecution);
        }

        /// <summary>
        /// EN maps to "com"; PL and any other value map to "pl".
        /// </summary>
        private static string GetAddressUrl(CultureEnum culture)
        {
            switch (culture)
            {
                case CultureEnum.EN:
                    return "com";
                case CultureEnum.PL:
                    return "pl";
                default:
                    return "pl";
            }
        }

        public string[] GetLinks()
        {
            IList<string> result = new List<string>();

            HtmlDocument htmlSource = new HtmlDocument();
            htmlSource.LoadHtml(Html);

            // Only anchors with an href whose direct parent is an h3 with class exactly "r" are
            // taken.
            var anchors = htmlSource.DocumentNode.Descendants()
                        .Where(elem => elem.ParentNode.Name == "h3" && elem.ParentNode.Attributes["class"] != null && elem.ParentNode.Attributes["class"].Value == "r"
                        && elem.Name == "a" && elem.Attributes["href"] != null)
                        .ToList();

            Regex regex = new Regex(@"(http[^&]*)|(http[^&]*?.*)");
            foreach (var item in anchors)
            {
                var href = WebUtility.UrlDecode(item.Attributes["href"].Value);

                var match = regex.Match(href);

                if (match.Success)
                {
                    if (!string.IsNullOrWhiteSpace(match.Groups[1].Value))
                    {
                        result.Add(match.Groups[1].Value);
                    }

                    if (!string.IsNullOrWhiteSpace(match.Groups[2].Value))
                    {
                        result.Add(match.Groups[2].Value);
                    }
                }

            }

            return result.ToArray();
        }

        public string ExtractLinkFromHref(string href)
        {
            Regex regex = new Regex(@"((http|https).*\??)");

            var match = regex.Match(href);

            if (!match.Success)
                return null;

            string link = match.Groups[0].Value;

            var ampersandIndex = link.IndexOf("&");

            if (ampersandIndex > 0)
            {
                link = link.Substring(0, ampersandIndex);
            }

            return link.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Reads the href of the first a inside the first h3 child of the node's parent and returns
        /// null if any step is missing. Every "/url?q=" is removed, the text is cut at the first
        /// "&amp;sa=" and one trailing slash is dropped.
        /// </summary>
        public string ExtractLinkFromHtmlNode(HtmlNode node)
        {
            if (node?.ParentNode?.ChildNodes["h3"]?.ChildNodes["a"]?.Attributes["href"] == null)
            {
                return null;
            }

            var source = node.ParentNode.ChildNodes["h3"].ChildNodes["a"].Attributes["href"].Value;

            source = source.Replace(GoogleUrlPrefix, string.Empty);

            var index = source.IndexOf(GoogleUrlAdditionalQueryString, StringComparison.Ordinal);

            if (index != -1)
            {
                source = source.Substring(0, index);
            }

            if (source.EndsWith("/"))
            {
                source = source.Substring(0, source.Length - 1);
            }

            return source;
        }
    }
}
