/*
 * Pairs a piece of text with a source string.
 */
namespace BusinessLayers.Models
{
    public class ContentModel
    {
        public string Source { get; set; }

        public string Text { get; set; }
    }
}
