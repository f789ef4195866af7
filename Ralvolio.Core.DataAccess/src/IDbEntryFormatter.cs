namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Turns raw values read from SQL records into the application's text form.
    /// </summary>
    public interface IDbEntryFormatter
    {
        /// <summary>
        /// Transform an object from a Sql Record to its string representation
        /// </summary>
        string ToRalvolioFormat(object dbEntry);
    }
}
