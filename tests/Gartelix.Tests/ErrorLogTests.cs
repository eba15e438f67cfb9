/*
 * Checks that the SQLite file error log returns nothing when its file is missing or empty, reads
 * back rows written directly into its FileErrors table, and removes entries by file name or all at
 * once. It also checks that the chart control starts with its more-info link hidden. The first
 * test works in a temporary folder of its own, which is deleted in finally.
 */
using System;
using System.Collections;
using System.IO;
using Gartelix.Client.UI.SwanUserControls;
using Mono.Data.Sqlite;
using Tanagra.DataClad;
using Xunit;

namespace Gartelix.Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void ErrorLogIsReadBackAndCleared()
        {
            // The "N" format gives the Guid as 32 hex digits with no dashes, so each run gets a
            // new folder name.
            string dir = Path.Combine(Path.GetTempPath(), "errlog" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "job-errors.db3");
            try
            {
                // No database file exists yet: GetAll must return an empty list, and reading must
                // not create the file, as the next assert checks.
                Assert.Empty(new SQLiteFileError(file).GetAll());
                Assert.False(File.Exists(file));

                // A zero-length file must also read as empty. The inserts below rely on the
                // FileErrors table being present in this file once the log has been built on it
                // and read.
                File.WriteAllBytes(file, new byte[0]);
                SQLiteFileError log = new SQLiteFileError(file);
                Assert.Empty(log.GetAll());
                DateTime when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3"))
                {
                    connection.Open();
                    // The apostrophe in the first name checks that a quote in a file name survives
                    // the round trip through the log and through Remove.
                    foreach (string name in new string[] { "/home/ann/a'b.doc", "/home/ann/c.doc" })
                    {
                        SqliteCommand insert = new SqliteCommand(
                            "INSERT INTO FileErrors (FileName, ErrorID, FileTimeStamp) VALUES (@name, @id, @time)", connection);
                        insert.Parameters.Add(new SqliteParameter("@name", name));
                        insert.Parameters.Add(new SqliteParameter("@id", 12));
                        insert.Parameters.Add(new SqliteParameter("@time", when.ToFileTimeUtc()));
                        insert.ExecuteNonQuery();
                    }
                }

                ArrayList items = log.GetAll();
                Assert.Equal(2, items.Count);
                // items[0] must be the first row inserted, so the test relies on GetAll returning
                // rows in insertion order.
                AutoBackupErrorItem first = (AutoBackupErrorItem)items[0];
                Assert.Equal("/home/ann/a'b.doc", first.FileName);
                Assert.Equal(12, first.ErrorID);
                Assert.Equal(when, first.FileTimeStamp);

                // Removing one name of the two leaves exactly one entry; Purge then clears the
                // rest.
                log.Remove("/home/ann/a'b.doc");
                Assert.Single(log.GetAll());
                log.Purge();
                Assert.Empty(log.GetAll());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheMainWindowsMoreInfoLinkWaitsForAnError()
        {
            // SwanForm starts with the link hidden (bShowMoreInfo false); ShowErrorsWarnings shows it.
            using (BackupChartCtrl chart = new BackupChartCtrl())
            {
                // With searchAll set to true, Find also searches nested controls; indexing [0]
                // throws if no control of that name exists.
                Assert.False(chart.Controls.Find("mMoreInfoLinkLabel", true)[0].Visible);
            }
        }
    }
}
