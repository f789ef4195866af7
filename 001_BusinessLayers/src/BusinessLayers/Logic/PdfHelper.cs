using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.util;

namespace BusinessLayers.Logic
{
    /// <summary>
    /// Extracts all text from a PDF with PDFBox.
    /// </summary>
    public class PdfHelper : Abstracts.IFileHelper
    {
        public string GetTextFromFile(string path)
        {
            // The loaded document is never closed, so it stays open after the text is returned.
            PDDocument doc = PDDocument.load(path);
            PDFTextStripper stripper = new PDFTextStripper();
            return stripper.getText(doc);
        }
    }
}
