using System;

namespace Tanagra.DataClad.DataAccess
{
    /// <summary>
    /// The index of a store: its folders, files and their stored versions.
    /// </summary>
    public interface IManifest
    {
        bool FileExists(string path);
        FileInstance GetLatestInstance(string path);
        long GetDirectoryId(string directory);
        string[] EnumDirectoriesForDirectory(string directory);
        string[] EnumDeletedDatesForDirectory(string directory);
        FSItem[] EnumDeletedFileItemsForDirectory(string directory, long from, long to);
        void AddInstance(string path, long length, DateTime lastWriteTimeUtc);
        void UpdateDeleted();
    }

    /// <summary>
    /// A file or folder entry of a manifest.
    /// </summary>
    [Serializable]
    public class FSItem
    {
        private long mId;
        private long mParentId;
        private string mName;

        public FSItem(long id, long parentId, string name)
        {
            mId = id;
            mParentId = parentId;
            mName = name;
        }

        public long Id
        {
            get { return mId; }
        }

        public long ParentId
        {
            get { return mParentId; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
    }

    /// <summary>
    /// Opens the manifest of a store.
    /// </summary>
    public class SqlManifestFactory
    {
        private static readonly SqlManifestFactory mInstance = new SqlManifestFactory();

        public static SqlManifestFactory Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The manifest in the file path (kind "sqlite"); with create, the engine's first
        /// backed-up version makes the file.
        /// </summary>
        public IManifest GetManifest(string path, string kind, bool create)
        {
            return new SQLiteManifest(path, create);
        }
    }
}

namespace Tanagra.DataClad.DataAccess
{
    /// <summary>
    /// Names of the file entry fields of a manifest.
    /// </summary>
    public static class FileEntryConstants
    {
    }
}
