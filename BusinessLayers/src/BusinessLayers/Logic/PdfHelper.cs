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
            // The loaded document is closed once its text is read, or when reading it throws.
            PDDocument doc = PDDocument.load(path);
            try
            {
                PDFTextStripper stripper = new PDFTextStripper();
                return stripper.getText(doc);
            }
            finally
            {
                doc.close();
            }
        }
    }
}
