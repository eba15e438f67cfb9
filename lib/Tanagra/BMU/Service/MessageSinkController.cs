using System;
using System.Collections;
using System.IO;
using System.Threading;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.BMU.Service
{
    /// <summary>
    /// One saved plan in the engine, read from its settings (ProviderSettings/usermachine = name,
    /// ProviderSettings/dest = destination folder, Instance/provider_type = id of its registered
    /// provider). Its runner copies the files of the plan's include rules (ProcessingRulesManager,
    /// rows of the plan's id) that its provider's store lacks or holds older, then rescans every
    /// RESCAN_MS for new and changed files; it is idle when nothing is left and stands still while
    /// paused. Its lease never expires.
    /// </summary>
    public class MessageSinkController : ProxyMessageSinkController, IMessageSinkController
    {
        #region Members

        private readonly Guid mId;
        private readonly ActiveArrayList2 mLog = new ActiveArrayList2();
        private readonly ActiveArrayList2 mErrors = new ActiveArrayList2();
        private IProvider mProvider;
        private readonly object mProviderLock = new object();
        private bool mPaused;
        private bool mIdle = true;
        private bool mBackupComplete;
        private bool mRunning;
        private bool mStopped;
        private int mBackedUpCount;
        private QueueStats mPending;
        private string mCurrentFile = string.Empty;
        private string mNoRoomFor;
        private long mCurrentFileSize;
        private readonly AutoResetEvent mWake = new AutoResetEvent(false);
        private readonly Thread mRunner;

        /// <summary>Time between two scans of the plan's sources.</summary>
        private const int RESCAN_MS = 5000;

        public event ProcessingEventHandler OnProcessingBegin;
        public event ProcessingEventHandler OnProcessingFinish;
        public event ProcessingProgressEventHandler OnProcessingProgress;
        public event EngineControllerStatusChangedHandler OnStatusChanged;
        public event MessageSinkControllerNotifyDestinationStatusHandler OnNotifyDestinationStatus;
        public event NotifyUserEventHandler OnNotifyUser;

        #endregion

        public MessageSinkController(Guid id)
        {
            mId = id;
            mRunner = new Thread(Run);
            mRunner.IsBackground = true;
            mRunner.Name = "Plan " + id;
            mRunner.Start();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Settings

        public Guid GetMessageSinkId()
        {
            return mId;
        }

        public string GetName()
        {
            return Setting("ProviderSettings", "usermachine");
        }

        public string PathToSettings()
        {
            return ConfigManager.Instance.PathToInstanceSettings(mId.ToString());
        }

        /// <summary>
        /// The destination folder as a path of this host.
        /// </summary>
        internal string Destination
        {
            get { return Setting("ProviderSettings", "dest").Replace('\\', Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// The settings were changed: the provider is made anew on its next use.
        /// </summary>
        internal void Reload()
        {
            StopProvider();
            mProvider = null;
            mWake.Set();
        }

        /// <summary>
        /// The plan was deleted: its runner ends after the file it is copying, waited for up to
        /// RESCAN_MS (a handler of the runner's events may be waiting for the caller's thread).
        /// </summary>
        internal void Stop()
        {
            StopProvider();
            mStopped = true;
            mWake.Set();
            mRunner.Join(RESCAN_MS);
        }

        private string Setting(string section, string key)
        {
            return InstanceManager.Instance.GetSettingStr(mId.ToString(), section, key, string.Empty);
        }

        #endregion

        #region Provider

        /// <summary>
        /// The plan's provider from providers\RegisteredProviders.xml, configured with the plan's
        /// ProviderSettings and Instance values; null when the plan names none.
        /// </summary>
        public IProvider GetProvider()
        {
            RegisteredProvider registered;
            // One thread makes the provider; it is handed out only once configured.
            lock (mProviderLock)
            {
                if (mProvider == null && (registered = GetRegisteredProvider()) != null)
                {
                    IProvider loaded = RegisteredProvider.LoadProvider(ConfigManager.Instance.PathToConfig("providers"), registered);
                    BackupProviderBase provider = loaded as BackupProviderBase;
                    if (provider != null)
                    {
                        Settings settings = new Settings(string.Empty, PathToSettings());
                        Hashtable config = new Hashtable();
                        foreach (string section in new string[] { "ProviderSettings", "Instance" })
                        {
                            string[,] values = settings.GetSettingAll(section);
                            for (int i = 0; values != null && i < values.GetLength(0); i++)
                            {
                                config[values[i, 0]] = values[i, 1];
                            }
                        }
                        provider.Config(config);
                    }
                    loaded.Start();
                    mProvider = loaded;
                }
            }
            return mProvider;
        }

        /// <summary>
        /// Ends the provider's periodic work (its store's space updates).
        /// </summary>
        private void StopProvider()
        {
            IProvider provider = mProvider;
            if (provider != null)
            {
                provider.Stop(0);
            }
        }

        /// <summary>
        /// The name of the plan's registered provider (e.g. "Tanagra.HardDisk"), "" when it names none.
        /// </summary>
        public string GetProviderType()
        {
            RegisteredProvider registered = GetRegisteredProvider();
            return registered == null ? string.Empty : registered.Name;
        }

        private RegisteredProvider GetRegisteredProvider()
        {
            Guid providerId;
            if (!Guid.TryParse(Setting("Instance", "provider_type"), out providerId))
            {
                return null;
            }
            RegisteredProvider.LoadRegisteredProviderSettings(ConfigManager.Instance.PathToConfig(@"providers\RegisteredProviders.xml"));
            return RegisteredProvider.GetRegisteredProvider(providerId);
        }

        #endregion

        #region Status

        public StatusCode GetStatus()
        {
            return mPaused ? StatusCode.Paused : mRunning ? StatusCode.backing_up : mIdle ? StatusCode.Idle : StatusCode.Waiting;
        }

        /// <summary>
        /// Pauses the plan: the runner stops after the file it is copying.
        /// </summary>
        public void Pause(int timeoutMs, bool wait)
        {
            SetStatus(ref mPaused, true);
        }

        public void Resume()
        {
            SetStatus(ref mPaused, false);
            mWake.Set();
        }

        public bool IsPaused()
        {
            return mPaused;
        }

        public void SetIdle(bool idle)
        {
            SetStatus(ref mIdle, idle);
        }

        private void SetStatus(ref bool flag, bool value)
        {
            if (flag != value)
            {
                flag = value;
                StatusChanged();
            }
        }

        private void StatusChanged()
        {
            DBG.INFO("MessageSinkController::StatusChanged() - " + mId + " " + GetStatus());
            if (OnStatusChanged != null)
            {
                OnStatusChanged(this, new EngineControllerStatusChangedEventArgs(GetStatus()));
            }
        }

        public bool BackupComplete()
        {
            return mBackupComplete;
        }

        public void SetBackupComplete(bool complete)
        {
            mBackupComplete = complete;
        }

        /// <summary>
        /// Not scheduled and not paused until a time: the plan backs up as files change.
        /// </summary>
        public bool IsScheduled()
        {
            return false;
        }

        public int GetPauseIndex()
        {
            return 0;
        }

        public string GetPauseUntilTime()
        {
            return string.Empty;
        }

        public object GetLastBackupTime()
        {
            return Setting("Instance", "LastUpdateTime");
        }

        #endregion

        #region Destination

        /// <summary>
        /// Checks that the destination folder can be reached and reports it by OnNotifyDestinationStatus,
        /// then the plan's status by OnStatusChanged, which the main window shows again.
        /// </summary>
        internal void Verify()
        {
            NotifyDestinationStatus(Directory.Exists(Destination)
                ? NotifyDestinationStatusEventArgs.State.Available : NotifyDestinationStatusEventArgs.State.NotAvailable);
            StatusChanged();
        }

        internal void NotifyDestinationStatus(NotifyDestinationStatusEventArgs.State state)
        {
            DBG.INFO("MessageSinkController::NotifyDestinationStatus() - " + mId + " " + state);
            if (OnNotifyDestinationStatus != null)
            {
                OnNotifyDestinationStatus(this, new NotifyDestinationStatusEventArgs(state));
            }
        }

        /// <summary>
        /// Bytes free on the drive of the destination (for the account in an online store), 0 when
        /// it cannot be reached (on this host a folder of a removed drive would be taken for one of
        /// the drive above it).
        /// </summary>
        public ulong GetFreeSpace()
        {
            if (OnlineStore != null)
            {
                return OnlineStore.GetAvailableSpace();
            }
            string dest = Destination;
            return Directory.Exists(dest) ? new MDriveInfo(Path.GetFullPath(dest)).FreeSpace : 0;
        }

        /// <summary>
        /// The store of a plan that backs up online, else null.
        /// </summary>
        private S3HttpFileStore OnlineStore
        {
            get
            {
                BackupProviderBase provider = GetProvider() as BackupProviderBase;
                return provider == null ? null : provider.Store as S3HttpFileStore;
            }
        }

        /// <summary>
        /// Bytes of the backup held in the destination folder (those of the account in an online
        /// store), 0 when it cannot be reached.
        /// </summary>
        public ulong GetUsedSpace()
        {
            if (OnlineStore != null)
            {
                return OnlineStore.GetUsedSpace();
            }
            ulong used = 0;
            string dest = Destination;
            if (Directory.Exists(dest))
            {
                foreach (FileInfo file in new DirectoryInfo(dest).GetFiles("*", SearchOption.AllDirectories))
                {
                    used += (ulong)file.Length;
                }
            }
            return used;
        }

        #endregion

        #region Backup run

        private void Run()
        {
            while (!mStopped)
            {
                bool scanned;
                try
                {
                    scanned = BackupChangedFiles();
                }
                catch (Exception e)
                {
                    DBG.ERROR("### MessageSinkController::Run() - " + mId + " " + e.ToString());
                    scanned = mRunning;
                }
                // A finished scan leaves the plan idle, in one change from what it was.
                if (scanned && (mRunning || !mIdle))
                {
                    mRunning = false;
                    mIdle = true;
                    StatusChanged();
                }
                mWake.WaitOne(RESCAN_MS);
            }
        }

        /// <summary>
        /// One scan: the plan's files that the store lacks as they are now are copied, one by one;
        /// a file that fails goes in the plan's error log (instances\&lt;id&gt;\&lt;id&gt;-errors.db3).
        /// False when the plan is paused or its destination cannot be reached.
        /// </summary>
        private bool BackupChangedFiles()
        {
            BackupProviderBase provider = GetProvider() as BackupProviderBase;
            if (mPaused || provider == null || !provider.Connect())
            {
                return false;
            }
            provider.UpdateDeletedFiles();
            ProcessingRules rules = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules, mId.ToString(), true);
            PathSpec[] exclusions = ProcessingRulesHelper.ExclusionPathsForRules(rules);
            // Neither the store nor the program's own data (its log, the plans' settings it writes
            // as it goes) is backed up.
            string[] skip = { Destination + Path.DirectorySeparatorChar, ConfigManager.Instance.AppDataPath(string.Empty) };
            ArrayList files = new ArrayList();
            QueueStats pending = new QueueStats();
            int total = 0;
            foreach (PathSpec include in ProcessingRulesHelper.PathsForRules(rules, true))
            {
                foreach (string file in FilesOf(include.Path, include.SubFolders))
                {
                    if (include.Matches(file) && !Array.Exists(exclusions, x => x.Matches(file)) && !files.Contains(file)
                        && !Array.Exists(skip, x => file.StartsWith(x)))
                    {
                        total++;
                        if (provider.NeedsBackup(file))
                        {
                            files.Add(file);
                            pending.bytes += (ulong)new FileInfo(file).Length;
                        }
                    }
                }
            }
            pending.count = files.Count;
            mPending = pending;
            mBackedUpCount = total - files.Count;
            if (files.Count == 0 || !Licensed())
            {
                return true;
            }
            // A plan out of space tries again only once there is room for the file that did not fit.
            if (HUD.GetUserInterventionTaskCount() > 0)
            {
                if (files.Contains(mNoRoomFor) && OutOfSpace(new FileInfo(mNoRoomFor).Length) != null)
                {
                    return true;
                }
                DBG.INFO("MessageSinkController::BackupChangedFiles() - " + mId + " has room again");
                HUD.Clear();
            }
            DBG.INFO("MessageSinkController::BackupChangedFiles() - " + mId + " " + files.Count + " of " + total + " files");
            mErrors.Clear();
            SetStatus(ref mRunning, true);
            foreach (string file in files)
            {
                if (mPaused || mStopped)
                {
                    break;
                }
                mCurrentFile = file;
                mCurrentFileSize = new FileInfo(file).Length;
                Raise(OnProcessingBegin, file, ResultCode.Success);
                ResultCode result = ResultCode.Success;
                try
                {
                    provider.Backup(file);
                    mBackedUpCount++;
                }
                catch (Exception e)
                {
                    DBG.ERROR("### MessageSinkController::BackupChangedFiles() - " + file + " - " + e.Message);
                    IUserInterventionTask task = provider.Connect() ? OutOfSpace(mCurrentFileSize) : null;
                    if (task != null)
                    {
                        // The rest stays pending until there is room; the main window shows the task.
                        HUD.Add(task);
                        mNoRoomFor = file;
                        mCurrentFile = string.Empty;
                        mCurrentFileSize = 0;
                        Raise(OnProcessingFinish, file, ResultCode.Error);
                        return true;
                    }
                    mErrors.Add(file);
                    new SQLiteFileError(Path.Combine(ConfigManager.Instance.InstanceDir, Path.Combine(mId.ToString(), mId + "-errors.db3")))
                        .Add(file, (int)ErrorDefinitions.FileErrorResultCode.Error);
                    result = ResultCode.Error;
                }
                mPending.count--;
                mPending.bytes -= (ulong)mCurrentFileSize;
                Raise(OnProcessingFinish, file, result);
            }
            mCurrentFile = string.Empty;
            mCurrentFileSize = 0;
            mPending = new QueueStats();
            return true;
        }

        /// <summary>
        /// False while this copy is unregistered and its trial is over: then no file is copied and
        /// the changed ones stay pending. Only a product key that the licence server accepts lifts it.
        /// </summary>
        private static bool Licensed()
        {
            return !TimeBomb.Expired() || HttpConnect.IsKeyAccepted(ConfigManager.Instance.ProductKey);
        }

        /// <summary>
        /// The task that waits for room for a file of size bytes: on the destination or, for a
        /// secure plan, whose files are first encrypted into a temp file, on this computer; null
        /// when both have room.
        /// </summary>
        private IUserInterventionTask OutOfSpace(long size)
        {
            if (GetFreeSpace() < (ulong)size)
            {
                return new OutOfDestinationSpaceUserInterventionTask();
            }
            if (string.Equals(Setting("ProviderSettings", "secure"), bool.TrueString, StringComparison.OrdinalIgnoreCase)
                && new MDriveInfo(Path.GetTempPath()).FreeSpace < (ulong)size)
            {
                return new OutOfLocalSpaceUserInterventionTask();
            }
            return null;
        }

        /// <summary>
        /// The files of a folder (and its subfolders); folders that cannot be read are left out.
        /// </summary>
        private static ArrayList FilesOf(string folder, bool subFolders)
        {
            ArrayList files = new ArrayList();
            try
            {
                files.AddRange(Directory.GetFiles(folder));
                if (subFolders)
                {
                    foreach (string sub in Directory.GetDirectories(folder))
                    {
                        files.AddRange(FilesOf(sub, true));
                    }
                }
            }
            catch (Exception e)
            {
                DBG.WARNING("MessageSinkController::FilesOf() - " + folder + " - " + e.Message);
            }
            return files;
        }

        private void Raise(ProcessingEventHandler handler, string file, ResultCode result)
        {
            try
            {
                if (handler != null)
                {
                    handler(this, new ProcessingEventArgs(file, result));
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### MessageSinkController::Raise() - " + e.Message);
            }
        }

        public void SetUpdateCounts(bool update)
        {
        }

        public QueueStats GetPendingQueueStats()
        {
            return mPending;
        }

        public int GetBackedUpCount()
        {
            return mBackedUpCount;
        }

        public Hashtable GetBackedUpFileTypeCount()
        {
            return new Hashtable();
        }

        public Hashtable GetBackedUpFileTypeSize()
        {
            return new Hashtable();
        }

        public int GetFileErrorCount()
        {
            return mErrors.Count;
        }

        public int GetFileWarningCount()
        {
            return 0;
        }

        public string GetCurrentProgress()
        {
            return string.Empty;
        }

        public string GetCurrentFile()
        {
            return mCurrentFile;
        }

        public long GetCurrentFileSize()
        {
            return mCurrentFileSize;
        }

        /// <summary>
        /// A file is copied whole: no part of it is reported.
        /// </summary>
        public int GetCurrentFileProgressBar()
        {
            return 0;
        }

        public object GetLog()
        {
            return mLog;
        }

        public object GetErrors()
        {
            return mErrors;
        }

        #endregion
    }
}
