/*
 * Search cultures; EN selects google.com and PL selects google.pl.
 */
namespace BusinessLayers.Enums
{
    public enum CultureEnum
    {
        PL,

        EN
    }
}
