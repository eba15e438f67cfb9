/*
 * Checks list-view sorting, reply parsing and picture tag lookup against real objects. The sorting
 * tests build rows whose second cell holds the value and set SortColumn to 1, so the comparers
 * read that cell or the row's Tag. The tag test writes XMP text into a temporary folder tree,
 * reads it back through the TaggingDB singleton and deletes the tree in finally.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Tanagra.DataClad;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class SortingTaggingTests
    {
        /// <summary>
        /// The first cell is a fixed "x", so column 1 holds the value under test; the Tag is there
        /// for comparers that sort by an attached object.
        /// </summary>
        private static ListViewItem Row(string cell, object tag = null)
        {
            ListViewItem item = new ListViewItem(new string[] { "x", cell });
            item.Tag = tag;
            return item;
        }

        [Fact]
        public void ColumnSorterOrdersSizesDatesAndTextAndReverses()
        {
            ListViewColumnSorter sorter = new ListViewColumnSorter();
            sorter.SortColumn = 1;
            // No Order has been set yet, and the sorter is expected to return 0 even for different
            // cells.
            Assert.Equal(0, sorter.Compare(Row("b"), Row("a")));

            sorter.Order = SortOrder.Ascending;
            Formatter f = Formatter.Instance;
            // The cells read "900 KB" and "2 MB". As plain text "2 MB" would come first, so this
            // passes only if sizes are compared by their byte value.
            Assert.True(sorter.Compare(Row(f.BytesToKBMBGB(900 * 1024)), Row(f.BytesToKBMBGB(2 * 1024 * 1024))) < 0);
            Assert.True(sorter.Compare(Row(f.BytesToKBMBGB(10)), Row(f.BytesToKBMBGB(2048))) < 0);
            // The two cells use the current culture's date text and must be ordered as dates,
            // December 2024 before February 2025.
            Assert.True(sorter.Compare(Row(new DateTime(2024, 12, 1).ToString()), Row(new DateTime(2025, 2, 1).ToString())) < 0);
            // An ordinal comparison would put "Banana" first, because uppercase letters sort
            // before lowercase ones, so this expects a case-insensitive text comparison.
            Assert.True(sorter.Compare(Row("apple"), Row("Banana")) < 0);

            sorter.Order = SortOrder.Descending;
            // Descending flips the sign of the same comparison.
            Assert.True(sorter.Compare(Row("apple"), Row("Banana")) > 0);
        }

        [Fact]
        public void ErrorLogSortsItsTimeColumnByTheErrorTime()
        {
            ErrorLogColumnSorter sorter = new ErrorLogColumnSorter();
            sorter.SortColumn = 1;
            sorter.Order = SortOrder.Ascending;
            // As text the cells "9" and "10" would put this row after the next one, so the order
            // must come from the error time held in the Tag.
            ListViewItem early = Row("9", new AutoBackupErrorItem("a", 2, new DateTime(2024, 1, 2)));
            ListViewItem late = Row("10", new AutoBackupErrorItem("b", 2, new DateTime(2024, 1, 3)));
            Assert.True(sorter.Compare(early, late) < 0);
        }

        [Fact]
        public void ReplyIsValidOnlyWhenItsStatusIsOk()
        {
            Assert.True(new ResponseParser("ok").isValidStatus());
            // Only the first line has to read "ok", in any letter case; the lines after it carry
            // data.
            Assert.True(new ResponseParser("OK\r\nname=Ann").isValidStatus());
            // An "ok" on a later line does not count.
            Assert.False(new ResponseParser("no such user\nok").isValidStatus());
            Assert.False(new ResponseParser(null).isValidStatus());
            using (HttpConnect http = new HttpConnect())
            {
                // The test expects the reply of this ModifyUser call, as it comes back in the test
                // environment, to fail the status check.
                Assert.False(new ResponseParser(http.ModifyUser("ann@example.com", "Ann", "Lee")).isValidStatus());
            }
        }

        [Fact]
        public void TagsAreReadFromPicturesAndFoundByFolder()
        {
            // A fresh GUID-named folder keeps runs from seeing each other's files.
            string dir = Path.Combine(Path.GetTempPath(), "tags" + Guid.NewGuid().ToString("N"));
            string sub = Path.Combine(dir, "trip");
            Directory.CreateDirectory(sub);
            try
            {
                string xmp = "<x:xmpmeta><dc:subject><rdf:Bag><rdf:li>Beach</rdf:li><rdf:li>Sun &amp; Sea</rdf:li></rdf:Bag></dc:subject></x:xmpmeta>";
                string photo = Path.Combine(sub, "a.jpg");
                // The .jpg holds only the packet text, so the tags are found in the file's bytes,
                // not in real image data.
                File.WriteAllBytes(photo, Encoding.UTF8.GetBytes(xmp));
                File.WriteAllText(Path.Combine(dir, "notes.txt"), xmp);

                string[] tags = TaggingDB.Instance.GetTagsFromFolder(dir + "\\", "Keywords");
                Assert.Equal(new string[] { "Beach", "Sun & Sea" }, tags);
                // A lowercase "beach" still finds the file, and the search is limited to the
                // listed folder.
                Assert.Equal(new string[] { photo }, TaggingDB.Instance.GetTaggedFiles(new ArrayList { "beach" }, "Keywords", new ArrayList { sub }));
                // A folder list that does not hold the photo gives no matches.
                Assert.Empty(TaggingDB.Instance.GetTaggedFiles("Beach", "Keywords", new ArrayList { Path.Combine(dir, "other") }));
                Assert.Contains(photo, TaggingDB.Instance.GetTaggedFiles("Sun & Sea", "Keywords"));
            }
            finally
            {
                Directory.Delete(dir, true);
                TaggingDB.Instance.GetTagsFromFolder(dir, "Keywords");
            }
        }
    }
}
