// Stand-in for PDFBox for .NET: only the members that the project calls, handing on to PdfPig.
using System.Linq;
using System.Text;
using org.apache.pdfbox.pdmodel;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace org.apache.pdfbox.util
{
    /// <summary>
    /// Extracts the text of every page, in reading order, one line a text line.
    /// </summary>
    public class PDFTextStripper
    {
        public string getText(PDDocument document)
        {
            var text = new StringBuilder();
            foreach (var page in document.Document.GetPages())
            {
                text.Append(ContentOrderTextExtractor.GetText(page).Replace("\r\n", "\n").Replace("\n", "\r\n"));
                text.Append("\r\n");
            }
            return text.ToString();
        }
    }
}
