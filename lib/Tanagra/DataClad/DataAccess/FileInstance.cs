using System;

namespace Tanagra.DataClad.DataAccess
{
    /// <summary>
    /// One stored version of a file, as a store's manifest lists it.
    /// </summary>
    [Serializable]
    public class FileInstance
    {
        private long mInstanceID;
        private string mName;
        private bool mDeleted;
        private long mLength;
        private DateTime mLastWriteTimeUtc;

        public FileInstance(long instanceId, string name, bool deleted, long length, DateTime lastWriteTimeUtc)
        {
            mInstanceID = instanceId;
            mName = name;
            mDeleted = deleted;
            mLength = length;
            mLastWriteTimeUtc = lastWriteTimeUtc;
        }

        public long InstanceID
        {
            get { return mInstanceID; }
        }

        /// <summary>The file's original path.</summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>True when the file was deleted at its source after this version.</summary>
        public bool Deleted
        {
            get { return mDeleted; }
        }

        public long Length
        {
            get { return mLength; }
        }

        public DateTime LastWriteTimeUtc
        {
            get { return mLastWriteTimeUtc; }
        }
    }
}
