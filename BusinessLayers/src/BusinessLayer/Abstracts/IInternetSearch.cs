using HtmlAgilityPack;

namespace BusinessLayer.Abstracts
{
    /// <summary>
    /// A web search provider: runs a query, keeps the page and its state, and extracts result
    /// links.
    /// </summary>
    public interface IInternetSearch
    {
        string ExtractLinkFromHref(string href);

        string ClassNameCssForText { get; set; }

        string Html { get; set; }

        string SearchText { get; set; }

        string Url { get; set; }

        string[] GetLinks();

        /// <summary>
        /// speedExecution sets how long to wait before the request is sent.
        /// </summary>
        void Search(string text, byte speedExecution);

        string ExtractLinkFromHtmlNode(HtmlNode node);
    }
}
