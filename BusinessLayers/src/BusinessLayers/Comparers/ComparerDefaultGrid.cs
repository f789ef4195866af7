/*
 * Orders grid values by the text of their ToString results and flips the sign for descending
 * order.
 */
using System.Collections;
using System.ComponentModel;

namespace BusinessLayers.Comparers
{
    public class ComparerDefaultGrid : IComparer
    {
        private readonly ListSortDirection _listSortDirection;

        public ComparerDefaultGrid(ListSortDirection listSortDirection)
        {
            _listSortDirection = listSortDirection;
        }

        /// <summary>
        /// Descending order reverses the comparison. Null arguments throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            string xText = x.ToString();
            string yText = y.ToString();

            // CompareTo is culture-sensitive text comparison, so numbers sort as strings: "10"
            // comes before "9".
            var result = xText.CompareTo(yText);

            return _listSortDirection == ListSortDirection.Descending ? -result : result;
        }
    }
}
