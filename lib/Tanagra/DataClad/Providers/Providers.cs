using System;
using System.Collections;
using System.IO;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Utility;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// A backup destination (drive, share, online store) as the engine drives it.
    /// </summary>
    public interface IProvider
    {
        bool Connect();
        bool ReadyToProcess(bool connectIfNecessary);
        Hashtable GetConfig();
        ProviderInfo GetInfo();
        Stream GetImageStream();
        void Start();
        void Stop(int timeoutMs);
        void DeleteTempDirectories();
        void RemoveBackupFromDestination(string destPath);
    }

    /// <summary>
    /// A destination that can list what it holds.
    /// </summary>
    public interface IBackupProvider : IProvider
    {
        string[] EnumerateFolders(string folder);
        string[] EnumerateFiles(string folder);
        FileInstance[] EnumerateInstances(string path, bool includeDeleted = false);
        string[] EnumerateFileExtension(string extension);
        FileInstance GetLatestInstance(string path);
        bool IsFileInManifest(string path);
        bool DirectoryDeleted(string folder);
    }

    /// <summary>
    /// The configuration panel of a provider, shown by the backup setup.
    /// </summary>
    public interface IProviderConfigPanel
    {
    }

    /// <summary>
    /// State of a destination.
    /// </summary>
    public enum ProviderDestinationStatus
    {
        Good,
        AVAILABLE = Good,
        NotAvailable
    }

    /// <summary>
    /// Space of a destination.
    /// </summary>
    [Serializable]
    public class SpaceInfo
    {
        private ProviderDestinationStatus mStatus;
        private bool mValid;
        private ulong mAvailable;
        private ulong mUsed;
        private int mError;

        public SpaceInfo(ProviderDestinationStatus status, bool valid, ulong available, ulong used, int error)
        {
            mStatus = status;
            mValid = valid;
            mAvailable = available;
            mUsed = used;
            mError = error;
        }

        public ProviderDestinationStatus Status
        {
            get { return mStatus; }
        }

        public bool Valid
        {
            get { return mValid; }
        }

        public ulong Available
        {
            get { return mAvailable; }
        }

        public ulong Used
        {
            get { return mUsed; }
        }

        public int Error
        {
            get { return mError; }
        }
    }

    /// <summary>
    /// A backup plan found in a store.
    /// </summary>
    [Serializable]
    public class JobInfo
    {
        private string mName;
        private bool mIsEncrypted;
        private string mOwnerToken;

        public JobInfo(string name, bool isEncrypted, string ownerToken)
        {
            mName = name;
            mIsEncrypted = isEncrypted;
            mOwnerToken = ownerToken;
        }

        public string Name
        {
            get { return mName; }
        }

        public bool IsEncrypted
        {
            get { return mIsEncrypted; }
        }

        /// <summary>Token of the computer that owns the plan.</summary>
        public string OwnerToken
        {
            get { return mOwnerToken; }
        }
    }

    /// <summary>
    /// Where one stored version of a file lies in a store.
    /// </summary>
    [Serializable]
    public class StoreFileInstance
    {
        private string mName;
        private string mStoreLocation;
        private bool mEncrypted;

        public StoreFileInstance(string name, string storeLocation, bool encrypted)
        {
            mName = name;
            mStoreLocation = storeLocation;
            mEncrypted = encrypted;
        }

        /// <summary>The file's original path.</summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>The stored copy's path.</summary>
        public string StoreLocation
        {
            get { return mStoreLocation; }
        }

        public bool Encrypted
        {
            get { return mEncrypted; }
        }
    }

    /// <summary>
    /// The files of one plan at a destination.
    /// </summary>
    public interface IFileStore2
    {
        string GetEncryptionKey();
        bool Ping();
        bool IsCurrent(string file);
        string[] EnumerateFolders(string folder);
        string[] EnumerateFiles(string folder);
        FileInstance[] EnumerateInstances(string path);
        string[] EnumerateFileExtension(string extension);
        void GetInstance(FileInstance instance, string toPath, string password);
        void RemoveInstance(FileInstance instance);
        void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest);
        void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest);
    }
}
