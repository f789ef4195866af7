/*
 * Maps a file name's extension to an ExtensionEnum and picks the matching IFileHelper for a
 * FileModel. Text files get a TxtHelper with the model's encoding, and PDF and DOCX files get
 * their own helpers.
 */
using System.IO;

using BusinessLayers.Abstracts;
using BusinessLayers.Enums;
using BusinessLayers.Logic;
using BusinessLayers.Models;

namespace BusinessLayers.Helpers
{
    public class ExtensionHelper
    {
        public ExtensionEnum GetExtension(string fileName)
        {
            // Lowercasing lets ".TXT" match too; a name without an extension yields an empty
            // string and so NONE.
            var extension = Path.GetExtension(fileName).ToLower();

            switch (extension)
            {
                case ".txt":
                    return ExtensionEnum.TXT;
                case ".pdf":
                    return ExtensionEnum.PDF;
                case ".docx":
                    return ExtensionEnum.DOCX;
            }

            return ExtensionEnum.NONE;
        }

        /// <summary>
        /// The kind is worked out from file.Path rather than from file.Extension. NONE leaves the
        /// helper null, so callers receive null for unsupported files.
        /// </summary>
        public IFileHelper GetFileHelper(FileModel file)
        {
            IFileHelper helper = null;
            
            switch (GetExtension(file.Path))
            {
                case ExtensionEnum.TXT:
                    helper = new TxtHelper(file.Encoding);
                    break;

                case ExtensionEnum.PDF:
                    helper = new PdfHelper();
                    break;

                case ExtensionEnum.DOCX:
                    helper = new DocxHelper();
                    break;
            }

            return helper;
        }
    }
}
