using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// Sorts the rows of a list view by one column. Cells that both read as dates compare as
    /// dates, cells that both read as sizes ("512 bytes", "1.5 KB", see Formatter.BytesToKBMBGB)
    /// compare as byte counts, all others as text ignoring case. With Order None rows keep their
    /// order.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        #region Members

        private static readonly Regex mSize = new Regex(@"^([\d.,]+) (bytes|KB|MB|GB|TB)$");
        private static readonly string[] mUnits = { "bytes", "KB", "MB", "GB", "TB" };

        private int mSortColumn = 0;
        private SortOrder mOrder = SortOrder.None;

        #endregion

        #region Properties

        public int SortColumn
        {
            get { return mSortColumn; }
            set { mSortColumn = value; }
        }

        public SortOrder Order
        {
            get { return mOrder; }
            set { mOrder = value; }
        }

        #endregion

        #region Comparing

        public int Compare(object x, object y)
        {
            if (mOrder == SortOrder.None)
            {
                return 0;
            }
            int result = CompareItems((ListViewItem)x, (ListViewItem)y);
            return mOrder == SortOrder.Descending ? -result : result;
        }

        /// <summary>
        /// Ascending order of two rows by the sort column.
        /// </summary>
        protected virtual int CompareItems(ListViewItem x, ListViewItem y)
        {
            string a = Cell(x);
            string b = Cell(y);
            DateTime da, db;
            if (ToDate(a, out da) && ToDate(b, out db))
            {
                return da.CompareTo(db);
            }
            double sa, sb;
            if (ToSize(a, out sa) && ToSize(b, out sb))
            {
                return sa.CompareTo(sb);
            }
            return String.Compare(a, b, true, CultureInfo.CurrentCulture);
        }

        private string Cell(ListViewItem item)
        {
            return mSortColumn < item.SubItems.Count ? item.SubItems[mSortColumn].Text : String.Empty;
        }

        /// <summary>
        /// A date in the window's language or the current culture.
        /// </summary>
        private static bool ToDate(string text, out DateTime date)
        {
            return DateTime.TryParse(text, CultureInfo.CurrentUICulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
        }

        private static bool ToSize(string text, out double bytes)
        {
            bytes = 0;
            Match m = mSize.Match(text);
            if (!m.Success || !Double.TryParse(m.Groups[1].Value, NumberStyles.Number, CultureInfo.CurrentCulture, out bytes))
            {
                return false;
            }
            bytes *= Math.Pow(1024, Array.IndexOf(mUnits, m.Groups[2].Value));
            return true;
        }

        #endregion
    }
}
