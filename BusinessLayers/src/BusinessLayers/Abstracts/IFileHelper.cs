/*
 * Contract for reading the whole text of a file given its path.
 */
namespace BusinessLayers.Abstracts
{
    public interface IFileHelper
    {
        string GetTextFromFile(string path);
    }
}
