using System;
using System.Windows.Forms;
using Tanagra.DataClad;

namespace Tanagra.Utility
{
    /// <summary>
    /// Sorts the file error log: the time column (1) by the time of each row's error
    /// (its AutoBackupErrorItem tag), whatever language the time is written in; the other
    /// columns as ListViewColumnSorter does.
    /// </summary>
    public class ErrorLogColumnSorter : ListViewColumnSorter
    {
        private const int TIME_COLUMN = 1;

        protected override int CompareItems(ListViewItem x, ListViewItem y)
        {
            AutoBackupErrorItem a = x.Tag as AutoBackupErrorItem;
            AutoBackupErrorItem b = y.Tag as AutoBackupErrorItem;
            if (SortColumn == TIME_COLUMN && a != null && b != null)
            {
                return DateTime.Compare(a.FileTimeStamp, b.FileTimeStamp);
            }
            return base.CompareItems(x, y);
        }
    }
}
