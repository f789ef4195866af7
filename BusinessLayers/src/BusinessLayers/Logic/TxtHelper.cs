/*
 * Reads a whole text file with the encoding chosen for it.
 */
using System.IO;
using System.Text;

namespace BusinessLayers.Logic
{
    public class TxtHelper : Abstracts.IFileHelper
    {
        /// <summary>
        /// A byte order mark at the start of the file takes precedence over this encoding in
        /// File.ReadAllText.
        /// </summary>
        private readonly Encoding _encoding;

        public TxtHelper(Encoding encoding)
        {
            this._encoding = encoding;
        }

        public string GetTextFromFile(string path)
        {
            return File.ReadAllText(path, _encoding);
        }
    }
}
