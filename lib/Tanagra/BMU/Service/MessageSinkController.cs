using System;
using System.Collections;
using System.IO;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.BMU.Service
{
    /// <summary>
    /// One saved plan in the engine, read from its settings (ProviderSettings/usermachine = name,
    /// ProviderSettings/dest = destination folder, Instance/provider_type = id of its registered
    /// provider). The backup run is not part of it yet: the plan is idle, waiting or paused, and
    /// its counts and queue are empty. Its lease never expires.
    /// </summary>
    public class MessageSinkController : ProxyMessageSinkController, IMessageSinkController
    {
        #region Members

        private readonly Guid mId;
        private readonly ActiveArrayList2 mLog = new ActiveArrayList2();
        private readonly ActiveArrayList2 mErrors = new ActiveArrayList2();
        private IProvider mProvider;
        private bool mPaused;
        private bool mIdle = true;
        private bool mBackupComplete;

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
            mProvider = null;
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
            if (mProvider == null && (registered = GetRegisteredProvider()) != null)
            {
                mProvider = RegisteredProvider.LoadProvider(ConfigManager.Instance.PathToConfig("providers"), registered);
                BackupProviderBase provider = mProvider as BackupProviderBase;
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
            }
            return mProvider;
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
            return mPaused ? StatusCode.Paused : mIdle ? StatusCode.Idle : StatusCode.Waiting;
        }

        /// <summary>
        /// Pauses the plan; with no transfer running there is nothing to wait for.
        /// </summary>
        public void Pause(int timeoutMs, bool wait)
        {
            SetStatus(ref mPaused, true);
        }

        public void Resume()
        {
            SetStatus(ref mPaused, false);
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
                DBG.INFO("MessageSinkController::SetStatus() - " + mId + " " + GetStatus());
                if (OnStatusChanged != null)
                {
                    OnStatusChanged(this, new EngineControllerStatusChangedEventArgs(GetStatus()));
                }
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
        /// Checks that the destination folder can be reached and reports it by OnNotifyDestinationStatus.
        /// </summary>
        internal void Verify()
        {
            NotifyDestinationStatus(Directory.Exists(Destination)
                ? NotifyDestinationStatusEventArgs.State.Available : NotifyDestinationStatusEventArgs.State.NotAvailable);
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
        /// Bytes free on the drive of the destination, 0 when it cannot be reached (on this host a
        /// folder of a removed drive would be taken for one of the drive above it).
        /// </summary>
        public ulong GetFreeSpace()
        {
            string dest = Destination;
            return Directory.Exists(dest) ? new MDriveInfo(dest).FreeSpace : 0;
        }

        /// <summary>
        /// Bytes of the backup held in the destination folder, 0 when it cannot be reached.
        /// </summary>
        public ulong GetUsedSpace()
        {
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

        // The backup run keeps these; until it exists they stay empty.

        public void SetUpdateCounts(bool update)
        {
        }

        public QueueStats GetPendingQueueStats()
        {
            return new QueueStats();
        }

        public int GetBackedUpCount()
        {
            return 0;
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
            return string.Empty;
        }

        public long GetCurrentFileSize()
        {
            return 0;
        }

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
