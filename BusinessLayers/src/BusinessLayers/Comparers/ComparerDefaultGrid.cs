using System.Collections;
using System.ComponentModel;

namespace BusinessLayers.Comparers
{
    /// <summary>
    /// Orders grid values by comparing their string forms.
    /// </summary>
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
            string xx = x.ToString();
            string yy = y.ToString();

            var result = xx.CompareTo(yy);

            return _listSortDirection == ListSortDirection.Descending ? -result : result;
        }
    }
}
