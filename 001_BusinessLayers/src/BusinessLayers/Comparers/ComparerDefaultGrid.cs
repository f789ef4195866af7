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
        /// The stored sort direction is never applied, so the order is always ascending. Null
        /// arguments throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            string xx = x.ToString();
            string yy = y.ToString();

            return xx.CompareTo(yy);
        }
    }
}
