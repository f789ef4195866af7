/*
 * Scores how much of a search phrase appears on web pages that an IInternetSearch found.
 * GetPlagiarisms takes the browser's result links and its SearchText, downloads each page through
 * BrowserHelper.GetSource and scores it with CheckInPercentageValue. It keeps only pages above 50
 * percent. The other public helpers parse a search result page into text nodes and test whether a
 * sentence appears in them. GetMatchedLinksForSentence maps matching nodes back to result links
 * through the browser's ExtractLinkFromHref. Only GetPlagiarisms reads browser state, so Search
 * must run on the browser first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using BusinessLayer.Abstracts;
using BusinessLayer.Model;
using HtmlAgilityPack;
using System.Net;

namespace BusinessLayer.Antiplagiarism
{
    public class AntyplagiateParserModel
    {
        /// <summary>
        /// Supplies result links, the searched phrase and href parsing; the same instance is shared
        /// by every method that needs it.
        /// </summary>
        private IInternetSearch browser;

        /// <summary>
        /// Example: "a\r\nb\nc" becomes "a b c".
        /// </summary>
        public static string CleaningText(string text)
        {   
            // Every line break (CRLF, a lone CR or a lone LF) is turned into one space.
            text = Regex.Replace(text, @"(\r\n)|(\r)|(\n)", " ");

            return text;
        }

        public AntyplagiateParserModel(IInternetSearch browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// Both the links and the phrase come from the browser's last Search, so every score refers
        /// to that one query.
        /// </summary>
        public AntyplagiateResult[] GetPlagiarisms()
        {
            IList<AntyplagiateResult> list = new List<AntyplagiateResult>();

            var links = browser.GetLinks();

            var sentence = browser.SearchText;

            foreach (var link in links)
            {
                // No delay is passed, so the pages are fetched one after another with no pause.
                // A page that answers with an error or cannot be reached is left out.
                string source;
                try
                {
                    source = BrowserHelper.GetSource(link);
                }
                catch (WebException)
                {
                    continue;
                }
                
                var percent = CheckInPercentageValue(source, sentence);

                list.Add(new AntyplagiateResult()
                {
                    Link = link,
                    PercentageValue = percent
                });
            }

            // The filter is strictly greater than 50, so a page matching exactly half of the
            // phrase is dropped.
            return list.Where(elem => elem.PercentageValue > 50).ToArray();
        }

        /// <summary>
        /// Tabs become spaces, but CR and LF are deleted outright, so "foo\nbar" becomes "foobar"
        /// before the test. The match ignores case under the current culture.
        /// </summary>
        public bool TextContainsOnWebSite(string source, string text)
        {
            source = Regex.Replace(source, @"(\t)", " ");
            source = Regex.Replace(source, @"(\n)|(\r)", "");
            source = Regex.Replace(source, @"\s"," ");

            return source.CaseInsensitiveContains(text, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The whole HTML is URL-decoded before parsing, so percent escapes and plus signs become
        /// plain characters. The class test is a substring match, so a class such as "BNeawe
        /// s3v9rd" also qualifies.
        /// </summary>
        public HtmlNode[] GetNodesFromTextAboveLinkInSearcher(string html)
        {
            html = WebUtility.UrlDecode(html);

            HtmlDocument htmlSource = new HtmlDocument();
            htmlSource.LoadHtml(html);

            return htmlSource.DocumentNode.Descendants()
                .Where(elem => elem.Attributes["class"] != null)
                .Where(elem => elem.Attributes["class"].Value.Contains("BNeawe"))
                .ToArray();
        }

        /// <summary>
        /// Returns true at the first node whose decoded text contains the sentence; an empty array
        /// gives false.
        /// </summary>
        public bool TextContainsInSearcher(HtmlNode[] nodes, string sentence)
        {
            foreach (var node in nodes)
            {
                var source = WebUtility.UrlDecode(node.InnerText);

                if (TextContainsOnWebSite(source, sentence))
                {
                    return true;
                }
            }

            return false;
        }

        public bool SentenceContainsInNode(HtmlNode node, string sentence)
        {
            var source = WebUtility.UrlDecode(node.InnerText);
            return TextContainsOnWebSite(source, sentence);
        }

        /// <summary>
        /// For each node whose text contains the sentence, it goes up two parents and back two
        /// previous siblings to reach the element holding the result anchor. If any step is null,
        /// that node is skipped. Duplicate links are removed before returning.
        /// </summary>
        public IList<string> GetMatchedLinksForSentence(HtmlNode[] nodes, string sentence)
        {
            IList<string> result = new List<string>();

            foreach (var node in nodes)
            {
                var source = WebUtility.UrlDecode(node.InnerText);

                if (TextContainsOnWebSite(source, sentence))
                {
                    var linkNode = node
                        ?.ParentNode
                        ?.ParentNode
                        ?.PreviousSibling
                        ?.PreviousSibling;

                    if (linkNode != null)
                    {
                        var link = linkNode?.Descendants().FirstOrDefault(elem => elem.Name == "a");

                        if (link != null)
                        {
                            var linkHref = browser.ExtractLinkFromHref(link.Attributes["href"].Value);

                            if (linkHref != null)
                            {
                                result.Add(linkHref); 
                            }
                        }
                    }
                }
            }

            return result.Distinct().ToList();
        }

        /// <summary>
        /// Drops whole words from the end of the phrase until the normalised page contains what is
        /// left, using a case-sensitive test. It returns that prefix's length as an integer percent
        /// of the phrase. Example: phrase "foo bar baz" (11 chars) on a page with "foo bar qux"
        /// shrinks to "foo bar " (8 chars), giving 8*100/11 = 72.
        /// </summary>
        private int CheckInPercentageValue(string source, string text)
        {
            var copy = string.Copy(text);

            source = Regex.Replace(source, @"(\n)|(\t)|(\r)", " ");
            source = Regex.Replace(source, @"\s", " ");

            // If not even the first word is found, the copy shrinks to the empty string, which
            // every string contains, so the loop ends and the result is 0.
            while (!source.Contains(copy))
            {
                copy = copy.Remove(copy.TrimEnd(' ').LastIndexOf(' ') + 1);
            }

            return copy.Length * 100 / text.Length;
        }
    }
}
