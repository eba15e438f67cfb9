using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// The base of the backup providers: keeps the plan's configuration and store, and answers
    /// whether the destination is ready, checking again after mCheckIntervalInTicks.
    /// </summary>
    public abstract class BackupProviderBase : IBackupProvider
    {
        #region Members

        protected ProviderInfo mInfo;
        protected Hashtable mConfig = new Hashtable();
        protected string mJobName = string.Empty;
        protected string mInstanceID = string.Empty;
        protected bool mSecure;
        protected int mRevisions = 1;
        protected string mUserToken = string.Empty;
        protected IFileStore2 mStore;
        protected IManifest mManifest;
        protected Timer mPeriodicUpdateTimer;
        protected long mCheckIntervalInTicks = TimeSpan.TicksPerMinute;
        protected bool mLastReadyValue;
        protected DateTime mNextCheck = DateTime.MinValue;

        #endregion

        #region Configuration

        public virtual void Init(ProviderInfo info)
        {
            mInfo = info;
        }

        /// <summary>
        /// Takes the plan's settings: provider_instance_name, provider_instance_id, secure, revisions.
        /// </summary>
        public virtual void Config(Hashtable settings)
        {
            mConfig = settings;
            mJobName = Convert.ToString(settings["provider_instance_name"]);
            mInstanceID = Convert.ToString(settings["provider_instance_id"]);
            mSecure = Convert.ToBoolean(settings["secure"] ?? false);
            mRevisions = Convert.ToInt32(settings["revisions"] ?? 1);
        }

        public Hashtable GetConfig()
        {
            return mConfig;
        }

        public ProviderInfo GetInfo()
        {
            return mInfo;
        }

        #endregion

        #region Connection

        public bool Connect()
        {
            DoConnect(mUserToken);
            return IsConnected();
        }

        protected virtual void DoConnect(string userToken)
        {
            if (mStore == null)
            {
                mStore = CreateFileStore();
            }
            if (mManifest == null)
            {
                mManifest = SqlManifestFactory.Instance.GetManifest(PlanFolder("manifest.db3"), "sqlite", true);
            }
        }

        protected abstract IFileStore2 CreateFileStore();

        protected virtual bool IsConnected()
        {
            return mStore != null && mStore.Ping();
        }

        /// <summary>
        /// Whether the destination can take files; asks it again only once the check interval has
        /// passed since the last time.
        /// </summary>
        public virtual bool ReadyToProcess(bool connectIfNecessary)
        {
            if (DateTime.Now < mNextCheck)
            {
                return mLastReadyValue;
            }
            try
            {
                mLastReadyValue = IsConnected() || (connectIfNecessary && Connect());
            }
            catch (Exception e)
            {
                DBG.ERROR("### BackupProviderBase::ReadyToProcess() - " + e.ToString());
                mLastReadyValue = false;
            }
            mNextCheck = DateTime.Now.Add(new TimeSpan(mCheckIntervalInTicks));
            return mLastReadyValue;
        }

        /// <summary>
        /// Shadow copies (open files) are a Windows service; this host has none.
        /// </summary>
        protected bool UseShadowCopyService(string path)
        {
            return false;
        }

        #endregion

        #region Running

        public void Start()
        {
            mPeriodicUpdateTimer = new Timer(PeriodicUpdater, null, 0, Timeout.Infinite);
        }

        public void Stop(int timeoutMs)
        {
            if (mPeriodicUpdateTimer != null)
            {
                mPeriodicUpdateTimer.Dispose();
                mPeriodicUpdateTimer = null;
            }
        }

        protected virtual void PeriodicUpdater(object stateInfo)
        {
            UpdateFreeSpace();
        }

        /// <summary>
        /// Whether the file is not yet in the store as it is now.
        /// </summary>
        public virtual bool NeedsBackup(string file)
        {
            return !Store.IsCurrent(file);
        }

        /// <summary>
        /// Puts the file in the store as its newest version and notes it in the plan's manifest.
        /// </summary>
        public bool Backup(string file)
        {
            StoreFileInstance inst = new StoreFileInstance(file, string.Empty, mSecure);
            bool done = BackupAFile(file, ref inst, UseShadowCopyService(file), !NeedsBackup(file));
            FileInfo source = new FileInfo(file);
            mManifest.AddInstance(file, source.Length, source.LastWriteTimeUtc);
            return done;
        }

        /// <summary>
        /// Notes in the plan's manifest the backed-up files found deleted since the last scan.
        /// </summary>
        public void UpdateDeletedFiles()
        {
            mManifest.UpdateDeleted();
        }

        protected abstract bool BackupAFile(string fileToBackup, ref StoreFileInstance inst, bool useShadowCopyService,
            bool fileExistsAtDest);

        public virtual Stream GetImageStream()
        {
            return null;
        }

        public virtual Stream GetGrayImageStream()
        {
            return null;
        }

        #endregion

        #region Backup job

        /// <summary>
        /// Notes the online account's space as its store tells it (ConfigManager's AvailableStorage
        /// and MaxStorage); a drive's free space is read where it is shown.
        /// </summary>
        protected void UpdateFreeSpace()
        {
            S3HttpFileStore store = Store as S3HttpFileStore;
            if (store != null)
            {
                ulong available = store.GetAvailableSpace();
                ConfigManager.Instance.AvailableStorage = available;
                ConfigManager.Instance.MaxStorage = available + store.GetUsedSpace();
            }
        }

        /// <summary>
        /// Notes the time of the plan's last backed up file (its Instance/LastUpdateTime).
        /// </summary>
        protected void PutTimeStampFile()
        {
            new XMLSettings.Settings(string.Empty, ConfigManager.Instance.PathToInstanceSettings(mInstanceID))
                .SaveSettingStr("Instance", "LastUpdateTime", DateTime.Now.ToString());
        }

        /// <summary>
        /// Deletes the plan's own folder in the program's data (instances\&lt;id&gt;: its manifest) as
        /// the plan is removed.
        /// </summary>
        public void DeleteTempDirectories()
        {
            string folder = PlanFolder(string.Empty);
            if (mInstanceID.Length > 0 && Directory.Exists(folder))
            {
                DBG.INFO("BackupProviderBase::DeleteTempDirectories() - " + folder);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A file in the plan's own folder in the program's data.
        /// </summary>
        private string PlanFolder(string file)
        {
            return Path.Combine(Path.Combine(ConfigManager.Instance.InstanceDir, mInstanceID), file);
        }

        /// <summary>
        /// Deletes kept versions (as PruneBackupsForm gives them), each file's oldest first so that
        /// the numbers of the others hold.
        /// </summary>
        public void RemoveInstances(FileInstance[] instances)
        {
            foreach (FileInstance instance in instances.OrderByDescending(i => i.InstanceID))
            {
                Store.RemoveInstance(instance);
            }
        }

        /// <summary>
        /// A drive's backup stays at its destination when its plan is removed.
        /// </summary>
        public virtual void RemoveBackupFromDestination(string destPath)
        {
        }

        /// <summary>
        /// The plan's store, readied first if the plan has not connected yet.
        /// </summary>
        internal IFileStore2 Store
        {
            get
            {
                if (mStore == null)
                {
                    DoConnect(mUserToken);
                }
                return mStore;
            }
        }

        public string[] EnumerateFolders(string folder)
        {
            return Store.EnumerateFolders(folder);
        }

        public string[] EnumerateFiles(string folder)
        {
            return Store.EnumerateFiles(folder);
        }

        /// <summary>
        /// Every kept version; the callers leave out the Deleted ones themselves.
        /// </summary>
        public FileInstance[] EnumerateInstances(string path, bool includeDeleted = false)
        {
            return Store.EnumerateInstances(path);
        }

        public string[] EnumerateFileExtension(string extension)
        {
            return Store.EnumerateFileExtension(extension);
        }

        /// <summary>
        /// The newest kept version, null when the file is not kept.
        /// </summary>
        public FileInstance GetLatestInstance(string path)
        {
            FileInstance[] instances = Store.EnumerateInstances(path);
            return instances.Length == 0 ? null : instances[0];
        }

        public bool IsFileInManifest(string path)
        {
            return Store.EnumerateInstances(path).Length > 0;
        }

        /// <summary>
        /// True when a kept folder is gone at its source.
        /// </summary>
        public bool DirectoryDeleted(string folder)
        {
            return !Directory.Exists(folder);
        }

        #endregion
    }
}
