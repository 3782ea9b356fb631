using System;
using System.Collections;
using System.Windows.Forms;

namespace iRenew
{
    /// <summary>
    /// Orders list rows by the text of one column; a row without that column sorts as empty text.
    /// </summary>
    public class PUNListViewSorter : IComparer
    {
        private int _column;

        public PUNListViewSorter(int column, string columnText)
        {
            _column = column;
        }

        public int Compare(object x, object y)
        {
            return String.Compare(_columnValue((ListViewItem)x), _columnValue((ListViewItem)y), StringComparison.CurrentCultureIgnoreCase);
        }

        private string _columnValue(ListViewItem item)
        {
            if (_column < item.SubItems.Count)
            {
                return item.SubItems[_column].Text;
            }
            return "";
        }
    }
}
