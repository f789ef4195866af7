/*
 * Holds one page link and its integer match percentage.
 */
namespace BusinessLayer.Model
{
    public class AntyplagiateResult
    {
        public string Link { get; set; }

        public int PercentageValue { get; set; }
    }
}
