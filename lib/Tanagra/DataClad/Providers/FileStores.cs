using System;
using System.IO;
using Microsoft.Samples.DPAPI;
using Tanagra.DataClad.DataAccess;
using Tanagra.Utility;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// The store of a plan on a drive or share: its folder destPath (the plan's "dest") mirrors the
    /// source paths (/home/u/a.txt is kept as destPath/home/u/a.txt, C:\a.txt as destPath/C/a.txt).
    /// The newest version of a file has the file's name and its source's write time; older versions
    /// are name.1 (the newer) to name.(n-1), n = the plan's ProviderSettings/revisions.
    /// </summary>
    public class FSFileStore2 : IFileStore2
    {
        private string mDestPath;
        private string mBackupName;
        private string mInstanceId;

        public FSFileStore2(string destPath, string backupName, string instanceId)
        {
            mDestPath = destPath.Replace('\\', Path.DirectorySeparatorChar);
            mBackupName = backupName;
            mInstanceId = instanceId;
        }

        public StoreFileInstance GetInstanceInfo(FileInstance instance)
        {
            // Reading versions back belongs to the restore job, not written yet.
            throw new NotImplementedException("FSFileStore2.GetInstanceInfo");
        }

        /// <summary>
        /// The plan's password (ProviderSettings/encryption_password, kept protected), "" without one.
        /// </summary>
        public string GetEncryptionKey()
        {
            string password = InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "encryption_password", string.Empty);
            return password.Length == 0 ? password : DataProtection.UnprotectData(password);
        }

        public bool Ping()
        {
            return Directory.Exists(mDestPath);
        }

        /// <summary>
        /// Where the newest version of a source file is kept.
        /// </summary>
        public string GetStorePath(string file)
        {
            string path = Path.GetFullPath(file).Replace(":", string.Empty).TrimStart('\\', '/');
            return Path.Combine(mDestPath, path.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// True when the store holds the file as it is now: the same write time, to the 2 seconds a
        /// FAT drive keeps.
        /// </summary>
        public bool IsCurrent(string file)
        {
            string stored = GetStorePath(file);
            return File.Exists(stored) && Math.Abs((File.GetLastWriteTimeUtc(stored) - File.GetLastWriteTimeUtc(file)).TotalSeconds) < 2;
        }

        /// <summary>
        /// Stores path (the file, or its encrypted copy) as the newest version of inst.Name; the
        /// versions before it move up by one and the oldest beyond the plan's revisions is dropped.
        /// </summary>
        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            string stored = GetStorePath(inst.Name);
            int revisions = Math.Max(1, Convert.ToInt32(InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "revisions", "1")));
            Directory.CreateDirectory(Path.GetDirectoryName(stored));
            for (int n = revisions - 1; n >= 1; n--)
            {
                string older = n == 1 ? stored : stored + "." + (n - 1);
                if (File.Exists(older))
                {
                    File.Delete(stored + "." + n);
                    File.Move(older, stored + "." + n);
                }
            }
            File.Copy(path, stored, true);
            File.SetLastWriteTimeUtc(stored, File.GetLastWriteTimeUtc(inst.Name));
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
