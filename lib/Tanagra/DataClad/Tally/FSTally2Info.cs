using System.Collections;

namespace Tanagra.Utility
{
    /// <summary>
    /// The result of a folder tally: files and bytes in all, and per extension (".jpg" -> TotalTally).
    /// </summary>
    public class FSTally2Info
    {
        #region Members

        private long mTotalFiles;
        private long mTotalBytes;
        private Hashtable mFileTypeDistribution = new Hashtable();

        #endregion

        public long TotalFiles
        {
            get { return mTotalFiles; }
        }

        public long TotalBytes
        {
            get { return mTotalBytes; }
        }

        /// <summary>
        /// Lower-case extension with its dot (".jpg", "" for none) -> TotalTally.
        /// </summary>
        public Hashtable FileTypeDistribution
        {
            get { return mFileTypeDistribution; }
        }

        public void Add(long files, long bytes)
        {
            mTotalFiles += files;
            mTotalBytes += bytes;
        }

        internal void AddFile(string extension, long bytes)
        {
            Add(1, bytes);
            TotalTally tally = (TotalTally)mFileTypeDistribution[extension];
            if (tally == null)
            {
                mFileTypeDistribution[extension] = tally = new TotalTally(0, 0);
            }
            tally.Add((ulong)bytes, 1);
        }

        /// <summary>
        /// A copy that the caller may read while the tally goes on.
        /// </summary>
        internal FSTally2Info Snapshot()
        {
            FSTally2Info copy = new FSTally2Info();
            copy.Add(mTotalFiles, mTotalBytes);
            foreach (DictionaryEntry entry in mFileTypeDistribution)
            {
                TotalTally t = (TotalTally)entry.Value;
                copy.mFileTypeDistribution[entry.Key] = new TotalTally(t.TotalBytes, t.TotalFiles);
            }
            return copy;
        }
    }
}
