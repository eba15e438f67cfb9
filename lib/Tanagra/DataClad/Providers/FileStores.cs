using System;
using System.IO;
using Tanagra.DataClad.DataAccess;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// The store of a plan on a drive or share (folder destPath\backupName).
    /// </summary>
    public class FSFileStore2 : IFileStore2
    {
        private string mDestPath;
        private string mBackupName;
        private string mInstanceId;

        public FSFileStore2(string destPath, string backupName, string instanceId)
        {
            mDestPath = destPath;
            mBackupName = backupName;
            mInstanceId = instanceId;
        }

        public StoreFileInstance GetInstanceInfo(FileInstance instance)
        {
            throw new NotImplementedException("FSFileStore2.GetInstanceInfo");
        }

        public string GetEncryptionKey()
        {
            throw new NotImplementedException("FSFileStore2.GetEncryptionKey");
        }

        public bool Ping()
        {
            return Directory.Exists(mDestPath);
        }

        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("FSFileStore2.PutInstance");
        }

        public void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("FSFileStore2.PutOutlookInstance");
        }
    }

    /// <summary>
    /// The online store of a plan, reached over HTTP.
    /// </summary>
    public class S3HttpFileStore : IFileStore2, IDisposable
    {
        private string mJob;
        private string mInstanceId;
        private bool mSecure;
        private int mRevisions;

        public S3HttpFileStore()
        {
        }

        public S3HttpFileStore(string job, string instanceId, bool secure, int revisions)
        {
            mJob = job;
            mInstanceId = instanceId;
            mSecure = secure;
            mRevisions = revisions;
        }

        public void InitJob(string passwordHash, string password, string subscriptionId, bool create)
        {
            throw new NotImplementedException("S3HttpFileStore.InitJob");
        }

        public void Initialize(bool includeGeminiCheck)
        {
            throw new NotImplementedException("S3HttpFileStore.Initialize");
        }

        public void SetPlanName(string planName)
        {
            throw new NotImplementedException("S3HttpFileStore.SetPlanName");
        }

        public bool IsPasswordValid(string password)
        {
            throw new NotImplementedException("S3HttpFileStore.IsPasswordValid");
        }

        public bool IsValidJobName(string name)
        {
            throw new NotImplementedException("S3HttpFileStore.IsValidJobName");
        }

        public JobInfo[] EnumStoreJobs()
        {
            throw new NotImplementedException("S3HttpFileStore.EnumStoreJobs");
        }

        public Stream GetMetaData(string planName)
        {
            throw new NotImplementedException("S3HttpFileStore.GetMetaData");
        }

        public void RemoveBackupDestination(string jobName)
        {
            throw new NotImplementedException("S3HttpFileStore.RemoveBackupDestination");
        }

        public bool LoadGartelixUrls()
        {
            throw new NotImplementedException("S3HttpFileStore.LoadGartelixUrls");
        }

        public ulong GetAvailableSpace()
        {
            throw new NotImplementedException("S3HttpFileStore.GetAvailableSpace");
        }

        public ulong GetUsedSpace()
        {
            throw new NotImplementedException("S3HttpFileStore.GetUsedSpace");
        }

        public string GetEncryptionKey()
        {
            throw new NotImplementedException("S3HttpFileStore.GetEncryptionKey");
        }

        public bool Ping()
        {
            throw new NotImplementedException("S3HttpFileStore.Ping");
        }

        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("S3HttpFileStore.PutInstance");
        }

        public void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("S3HttpFileStore.PutOutlookInstance");
        }

        public void Dispose()
        {
        }
    }
}
