// Stand-in for the maker's LansaRio sortable list view (LansaRio.Common.GUI.Controls.SortableListView).
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Controls
{
    /// <summary>
    /// A list view in details mode that sorts its rows by the text of a column when the column
    /// header is clicked; clicking the same column again reverses the order.
    /// </summary>
    public class SortableListView : ListView
    {
        private int _sortColumn = -1;
        private SortOrder _order = SortOrder.None;

        public SortableListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            _order = e.Column == _sortColumn && _order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            _sortColumn = e.Column;
            ListViewItemSorter = new ColumnComparer(_sortColumn, _order);
            Sort();
            base.OnColumnClick(e);
        }

        private sealed class ColumnComparer : IComparer
        {
            private readonly int _column;
            private readonly SortOrder _order;

            public ColumnComparer(int column, SortOrder order)
            {
                _column = column;
                _order = order;
            }

            public int Compare(object x, object y)
            {
                int result = string.Compare(Text((ListViewItem)x), Text((ListViewItem)y), true, CultureInfo.CurrentCulture);
                return _order == SortOrder.Descending ? -result : result;
            }

            private string Text(ListViewItem item)
            {
                return _column < item.SubItems.Count ? item.SubItems[_column].Text : "";
            }
        }
    }
}
