// Stand-in for PDFBox for .NET: only the members that the project calls, handing on to PdfPig.
using UglyToad.PdfPig;

namespace org.apache.pdfbox.pdmodel
{
    /// <summary>
    /// A loaded PDF document.
    /// </summary>
    public class PDDocument
    {
        internal PdfDocument Document { get; private set; }

        private PDDocument(PdfDocument document)
        {
            Document = document;
        }

        public static PDDocument load(string fileName)
        {
            return new PDDocument(PdfDocument.Open(fileName));
        }

        public void close()
        {
            Document?.Dispose();
            Document = null;
        }
    }
}
