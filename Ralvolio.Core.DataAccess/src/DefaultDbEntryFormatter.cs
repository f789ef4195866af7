using System;
using System.Globalization;

namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Formats a DbEntry to the Ralvolio format.
    /// </summary>
    public class DefaultDbEntryFormatter : IDbEntryFormatter
    {
        /// <summary>
        /// Formats a DbEntry to the Ralvolio format.
        /// </summary>
        /// <param name="dbEntry"></param>
        /// <returns></returns>
        public virtual string ToRalvolioFormat(object dbEntry)
        {
            // Floating and decimal values use the invariant culture, so the decimal separator is
            // always a dot whatever the machine culture is, for example 1.5 and never 1,5.
            if (dbEntry is double)
            {
                return ((double)dbEntry).ToString(CultureInfo.InvariantCulture);
            }
            else if (dbEntry is decimal)
            {
                return ((decimal)dbEntry).ToString(CultureInfo.InvariantCulture);
            }
            else if (dbEntry is float)
            {
                return ((float)dbEntry).ToString(CultureInfo.InvariantCulture);
            }
            // All other types use Convert.ToString, which returns an empty string for null.
            return Convert.ToString(dbEntry);
        }
    }
}
