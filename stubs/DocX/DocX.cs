// Stand-in for Novacode DocX: only the members that the project calls, writing a real Word
// document through DocumentFormat.OpenXml.
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    /// <summary>
    /// A Word document that is built in memory and written to its file by Save.
    /// </summary>
    public class DocX : System.IDisposable
    {
        private readonly string m_FileName;
        private readonly List<Paragraph> m_Paragraphs = new List<Paragraph>();

        private DocX(string fileName)
        {
            m_FileName = fileName;
        }

        public static DocX Create(string fileName)
        {
            return new DocX(fileName);
        }

        /// <summary>
        /// Adds a paragraph at the end; line breaks in the text become breaks inside it.
        /// </summary>
        public void InsertParagraph(string text)
        {
            var run = new Run();
            var lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    run.AppendChild(new Break());
                }
                run.AppendChild(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            m_Paragraphs.Add(new Paragraph(run));
        }

        public void Save()
        {
            using (var document = WordprocessingDocument.Create(m_FileName, WordprocessingDocumentType.Document))
            {
                document.AddMainDocumentPart().Document = new Document(new Body(m_Paragraphs));
            }
        }

        /// <summary>
        /// Drops the paragraphs that were built in memory.
        /// </summary>
        public void Dispose()
        {
            m_Paragraphs.Clear();
        }
    }
}
