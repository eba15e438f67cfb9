/*
 * Holds a running byte and file count: the constructor sets the starting pair, Add raises both
 * together, and the setters replace either one.
 */
namespace Tanagra.Utility
{
    /// <summary>
    /// Bytes and files counted for one file extension or one file category.
    /// </summary>
    public class TotalTally
    {
        #region Members

        private ulong mTotalBytes;
        private long mTotalFiles;

        #endregion

        public TotalTally(ulong totalBytes, long totalFiles)
        {
            mTotalBytes = totalBytes;
            mTotalFiles = totalFiles;
        }

        public ulong TotalBytes
        {
            get { return mTotalBytes; }
            set { mTotalBytes = value; }
        }

        public long TotalFiles
        {
            get { return mTotalFiles; }
            set { mTotalFiles = value; }
        }

        /// <summary>
        /// Adds to both totals with no overflow check; for example (100, 2) followed by Add(50, 1)
        /// gives (150, 3).
        /// </summary>
        public void Add(ulong bytes, long files)
        {
            mTotalBytes += bytes;
            mTotalFiles += files;
        }
    }
}
