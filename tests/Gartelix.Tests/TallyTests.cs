/*
 * Counts files in a temporary tree through FSTally2Command and checks the per-extension and total
 * results. xUnit builds a new instance for each test, so the constructor writes a fresh tree and
 * Dispose deletes it. Run starts the command and blocks on an event that the Completed handler
 * sets.
 */
using System;
using System.IO;
using System.Threading;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class TallyTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own GUID-named root.
        /// </summary>
        private string mRoot = Path.Combine(Path.GetTempPath(), "tally" + Guid.NewGuid().ToString("N"));

        public TallyTests()
        {
            Write("x.jpg", 10);
            Write("b/y.JPG", 20);
            Write("b/z.txt", 5);
            // A dot-named file, counted only when the FSTally2 flag is true.
            Write("b/.hidden.txt", 3);
            // Lies under the excluded "excl" path, so its 7 bytes never appear.
            Write("excl/w.jpg", 7);
            // Left out through the blacklist: the first test's total of 35 bytes is just 10 + 20 +
            // 5.
            Write("pagefile.sys", 9);
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        private void Write(string name, int size)
        {
            string path = Path.Combine(mRoot, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
        }

        private FSTally2Info Run(FSTally2 mask, string[] extensions)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            // mRoot is the only root, and the single exclusion PathSpec covers the "excl" folder.
            FSTally2Command command = new FSTally2Command(null, mask, new string[] { mRoot }, true, extensions, null,
                new PathSpec[] { new PathSpec(Path.Combine(mRoot, "excl"), true, "") }, Blacklist.Instance, false, true);
            command.Completed += delegate { done.Set(); };
            command.Start();
            // The wait is capped at 10 seconds, so a command that never completes fails the test
            // instead of hanging it.
            Assert.True(done.WaitOne(10000));
            return command.TallyInfo;
        }

        [Fact]
        public void TallyCountsByExtensionLeavingOutExclusionsBlacklistAndHiddenFiles()
        {
            FSTally2Info info = Run(new FSTally2(false), null);

            TotalTally jpg = (TotalTally)info.FileTypeDistribution[".jpg"];
            Assert.Equal(2, jpg.TotalFiles);
            Assert.Equal(30UL, jpg.TotalBytes);
            Assert.Equal(1, ((TotalTally)info.FileTypeDistribution[".txt"]).TotalFiles);
            Assert.Equal(3, info.TotalFiles);
            Assert.Equal(35, info.TotalBytes);
        }

        [Fact]
        public void TallyTakesOnlyTheGivenExtensionsAndHiddenFilesWhenAsked()
        {
            // Only .txt files count and the dot-named file is included: 2 files, 5 + 3 = 8 bytes.
            FSTally2Info info = Run(new FSTally2(true), new string[] { "*.txt" });

            Assert.Equal(2, info.TotalFiles);
            Assert.Equal(8, info.TotalBytes);
        }
    }
}
