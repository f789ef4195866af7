/*
 * Describes an input file: its path, the encoding used for text files and its extension kind.
 */
using BusinessLayers.Enums;
using System.Text;

namespace BusinessLayers.Models
{
    public class FileModel
    {
        public string Path { get; set; }
        
        public Encoding Encoding { get; set; }
        
        public ExtensionEnum Extension { get; set; }
    }
}
