using System;
using System.IO;
using System.Text.Json.Serialization;

namespace Ralvolio.Client {
    /// <summary>
    ///  General class to transfer a document from server or to server.
    /// </summary>
    public class Document {
        public string FileName { get; }
        public byte[] Content { get; }

        /// <summary>
        /// Lets System.Text.Json build the read-only properties from the JSON.
        /// </summary>
        [JsonConstructor]
        public Document (string fileName, byte[] content) {
            FileName = fileName;
            Content = content;
        }

        /// <summary>
        /// Creates a document.
        /// </summary>
        /// <param name="filePath">The full path of the file to be transmitted.</param>
        public Document (string filePath) {
            // Only the file name is kept; the directory part of the path is dropped.
            Content = File.ReadAllBytes (filePath);
            FileName = Path.GetFileName (filePath);
        }

        /// <summary>
        /// Saves the content to the destination path.
        /// </summary>
        /// <param name="filePath">The destination directory.</param>
        public void Save (string filePath) {
            _ = Directory.CreateDirectory (filePath);
            // The trailing separator makes the prefix test below match the whole directory name:
            // "C:\out" would also match "C:\outside\x", "C:\out\" does not.
            string baseDirectory = Path.GetFullPath (filePath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string destinationPath = Path.GetFullPath (Path.Combine (baseDirectory, FileName));
            // Blocks file names such as "..\x" or rooted paths that would land outside the
            // directory.
            if (!destinationPath.StartsWith (baseDirectory, StringComparison.OrdinalIgnoreCase)) throw new IOException ("The file name refers to a location outside the destination directory.");
            File.WriteAllBytes (destinationPath, Content);
        }
    }
}
