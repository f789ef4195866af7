using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace BusinessLayers.Logic
{
    /// <summary>
    /// Reads the text of a Word document paragraph by paragraph.
    /// </summary>
    public class DocxHelper : Abstracts.IFileHelper
    {
        public string GetTextFromFile(string path)
        {
            string source = string.Empty;

            // Open a WordprocessingDocument read-only using the filepath. A missing or locked
            // file reaches the caller, as with the other helpers.
            using (WordprocessingDocument wordprocessingDocument =
                WordprocessingDocument.Open(path, false))
            {
                foreach (var docElement in wordprocessingDocument.MainDocumentPart.Document.Body.ChildElements)
                {
                    // Only top-level paragraphs are read, so text inside tables and other body
                    // elements is skipped.
                    if (docElement is Paragraph)
                    {
                        source += docElement.InnerText + "\n";
                    }
                }
            }

            return source;
        }
    }
}
