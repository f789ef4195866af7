using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BusinessLayer;
using BusinessLayer.Antiplagiarism;
using BusinessLayers.Enums;
using BusinessLayers.Helpers;
using BusinessLayers.Models;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;
using Xunit;

namespace BusinessLayers.Tests
{
    [Collection("search")]
    public class SearchTests
    {
        private const string Sentence = "Mikołaj Kopernik urodził się w Toruniu w 1473 roku i był astronomem";

        private readonly SearchEngine m_Engine;

        public SearchTests(SearchEngine engine)
        {
            m_Engine = engine;
        }

        private string Page(string name) => $"http://127.0.0.1:{m_Engine.Port}/pages/{name}";

        private GoogleInternetSearch Search(string text)
        {
            var search = new GoogleInternetSearch(CultureEnum.PL);
            search.Search(text, 0);
            return search;
        }

        [Fact]
        public void SearchListsTheResultLinks()
        {
            var search = Search(Sentence);

            Assert.StartsWith("https://www.google.pl/search?q=Miko", search.Url);
            Assert.Equal(Sentence, search.SearchText);
            Assert.Equal(new[] { Page("kopernik"), Page("astronomy") }, search.GetLinks());
            Assert.Empty(Search("zzzzzz qqqqqq").GetLinks());

            var english = new GoogleInternetSearch(CultureEnum.EN);
            english.Search("photosynthesis oxygen", 0);
            Assert.StartsWith("https://www.google.com/search?q=photosynthesis+oxygen", english.Url);
            Assert.Equal(new[] { Page("photosynthesis") }, english.GetLinks());
        }

        [Fact]
        public void PlagiarismsAreThePagesHoldingMoreThanHalfOfTheText()
        {
            // Percentages are truncated: the astronomy share, 46/67 = 68.7 %, is reported as 68.
            var results = new AntyplagiateParserModel(Search(Sentence)).GetPlagiarisms();

            // The astronomy page holds the words up to "1473 ": 46 of 67 characters.
            Assert.Equal(new[] { Page("kopernik") + " 100", Page("astronomy") + " 68" }, results.Select(r => r.Link + " " + r.PercentageValue));

            // A result page that answers with an error is left out; the others are still checked.
            var search = Search(Sentence);
            // The server has no page named missing, so this result link gets a 404 answer.
            search.Html = search.Html.Replace("pages/astronomy", "pages/missing");
            Assert.Equal(new[] { Page("kopernik") + " 100" }, new AntyplagiateParserModel(search).GetPlagiarisms().Select(r => r.Link + " " + r.PercentageValue));

            // The astronomy page holds "Later astronomers such as " of these 30 characters: 86 %.
            var partial = new AntyplagiateParserModel(Search("Later astronomers such as xxxx")).GetPlagiarisms();
            // 26/30 = 86.7 %, again truncated.
            Assert.Equal(86, Assert.Single(partial).PercentageValue);
            // Whole words only: "Later astronomers " is 18 of 36 characters, exactly half, which is not enough.
            Assert.Empty(new AntyplagiateParserModel(Search("Later astronomers xxxxxxxx yyyyyyyyy")).GetPlagiarisms());

            // Two paragraphs of a .docx, read and cleaned as the example does, match across the break.
            var docx = LogicTests.TempFile(".docx");
            using (var document = WordprocessingDocument.Create(docx, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                document.AddMainDocumentPart().Document = new Document(new Body(
                    new Paragraph(new Run(new Text("green plants use sunlight to turn water and carbon dioxide into glucose and oxygen."))),
                    new Paragraph(new Run(new Text("It takes place mainly in the leaves, inside the chloroplasts.")))));
            }
            // CleaningText turns each paragraph's trailing "\n" into a space and Trim drops the
            // last one, so the two paragraphs join with a single space into one search text.
            var text = AntyplagiateParserModel.CleaningText(new ExtensionHelper().GetFileHelper(new FileModel { Path = docx }).GetTextFromFile(docx)).Trim();
            Assert.Equal(new[] { Page("photosynthesis") + " 100" }, new AntyplagiateParserModel(Search(text)).GetPlagiarisms().Select(r => r.Link + " " + r.PercentageValue));
        }

        [Fact]
        public void ASentenceIsMatchedAgainstTheSnippetsOfAResultsPage()
        {
            var search = Search(Sentence);
            var model = new AntyplagiateParserModel(search);
            // One node per result; the Sentence search gives the kopernik and astronomy results,
            // in that order.
            var nodes = model.GetNodesFromTextAboveLinkInSearcher(search.Html);

            Assert.Equal(2, nodes.Length);
            // Matching ignores case, as "TORUNIU" is upper case here.
            Assert.True(model.TextContainsInSearcher(nodes, "TORUNIU w 1473 roku i był"));
            Assert.False(model.TextContainsInSearcher(nodes, "Kopernik urodził się w Krakowie"));
            Assert.True(model.SentenceContainsInNode(nodes[1], "Later astronomers"));
            Assert.False(model.SentenceContainsInNode(nodes[0], "Later astronomers"));
            // The sentence's tail is only in the kopernik snippet, while its middle is in both.
            Assert.Equal(new[] { Page("kopernik") }, model.GetMatchedLinksForSentence(nodes, "roku i był astronomem"));
            Assert.Equal(new[] { Page("kopernik"), Page("astronomy") }, model.GetMatchedLinksForSentence(nodes, "urodził się w Toruniu"));

            // The second argument reads "first secondthird", so the expected match treats the tab
            // as a space and the "\r\n" as nothing.
            Assert.True(model.TextContainsOnWebSite("first\tsecond\r\nthird", "first second third".Replace(" third", "third")));
            // Each of "\r\n", "\r" and "\n" becomes one space, including the one at the end.
            Assert.Equal("line one line two line three ", AntyplagiateParserModel.CleaningText("line one\r\nline two\rline three\n"));
        }

        [Fact]
        public void LinksAreTakenFromHrefsAndResultNodes()
        {
            var search = Search(Sentence);
            var document = new HtmlDocument();
            document.LoadHtml(search.Html);
            // In the server's markup class "s" wraps each snippet while the title link sits in the
            // h3 before it, outside this div, so the expected link comes from outside the node
            // passed in.
            var snippetBlocks = document.DocumentNode.Descendants("div").Where(div => div.GetAttributeValue("class", "") == "s").ToList();

            Assert.Equal(Page("kopernik"), search.ExtractLinkFromHtmlNode(snippetBlocks[0]));
            Assert.Null(search.ExtractLinkFromHtmlNode(document.DocumentNode));
            Assert.Null(search.ExtractLinkFromHtmlNode(null));
            // The link is the q value up to "&", with the space inside it dropped; an href with no
            // q value gives null.
            Assert.Equal("http://example.test/ab", search.ExtractLinkFromHref("/url?q=http://example.test/a b&sa=U"));
            Assert.Null(search.ExtractLinkFromHref("/relative/only"));
        }

        [Fact]
        public async Task PagesAreFetchedInTheirCharsetAndStrippedOfMarkup()
        {
            // The wisla page is sent in ISO-8859-2, so its Polish letters survive only if the
            // declared charset is used to decode it.
            var source = BrowserHelper.GetSource(Page("wisla"));
            Assert.Contains("Wisła jest najdłuższą rzeką Polski.", source);

            // A one-shot server on a free port that answers in UTF-8 without Content-Length, so
            // the body ends when the connection closes.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var serving = listener.AcceptTcpClientAsync().ContinueWith(accepted =>
            {
                using (var client = accepted.Result)
                {
                    var stream = client.GetStream();
                    stream.Read(new byte[4096], 0, 4096);
                    var page = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nConnection: close\r\n\r\n")
                        .Concat(Encoding.UTF8.GetBytes("<p>Zażółć gęślą jaźń</p>")).ToArray();
                    stream.Write(page, 0, page.Length);
                }
            });
            Assert.Equal("<p>Zażółć gęślą jaźń</p>", BrowserHelper.GetSource($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/"));
            await serving;
            listener.Stop();

            // Only strong and em survive; every other tag is removed while its text and the spaces
            // around it are kept.
            Assert.Equal("Title a <strong>b</strong> c<em>d</em>",
                BrowserHelper.RemoveUnwantedTags("<div><h1>Title</h1> <p>a <strong>b</strong> <span>c<em>d</em></span></p></div>"));
            Assert.Equal("a <strong>b c <em>d e</em></strong>", BrowserHelper.RemoveUnwantedTags("<p>a <strong>b <span>c</span> <em>d <div>e</div></em></strong></p>"));
            Assert.Equal(string.Empty, BrowserHelper.RemoveUnwantedTags(null));
        }
    }
}
