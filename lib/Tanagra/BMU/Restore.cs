using System;
using System.Collections;
using System.Windows.Forms;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Providers.ResultCodes;

namespace Tanagra.BMU.BusinessLogic
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);

    /// <summary>
    /// What a restore event reports.
    /// </summary>
    public enum ProgressType
    {
        ResultCode,
        FinalText,
        Completed,
        Error,
        Info,
        Count
    }

    /// <summary>
    /// One file to restore: the provider holding it, the path to restore and the stored version.
    /// </summary>
    public class RestoreItem
    {
        private IBackupProvider mProvider;
        private string mPath;
        private FileInstance mInstance;

        public RestoreItem(IBackupProvider provider, string path, FileInstance instance)
        {
            mProvider = provider;
            mPath = path;
            mInstance = instance;
        }

        public IBackupProvider Provider
        {
            get { return mProvider; }
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public FileInstance Instance
        {
            get { return mInstance; }
        }
    }

    /// <summary>
    /// The result of restoring one file.
    /// </summary>
    public class RestoreProgressEventArgs : EventArgs
    {
        private string mFileName;
        private ResultCode mResult;
        private string mMessage;

        public RestoreProgressEventArgs(string fileName, ResultCode result, string message)
        {
            mFileName = fileName;
            mResult = result;
            mMessage = message;
        }

        public string FileName
        {
            get { return mFileName; }
        }

        public ResultCode Result
        {
            get { return mResult; }
        }

        public string Message
        {
            get { return mMessage; }
        }
    }

    /// <summary>
    /// A restore event. ProgressStatus holds the same kinds under the names some callers use:
    /// Complete = FinalText (done), Cancelled = Completed, Message = Info, Success = Count.
    /// </summary>
    public class ProgressEventArgs : RestoreProgressEventArgs
    {
        public static class ProgressStatus
        {
            public const ProgressType Complete = ProgressType.FinalText;
            public const ProgressType Cancelled = ProgressType.Completed;
            public const ProgressType Error = ProgressType.Error;
            public const ProgressType Message = ProgressType.Info;
            public const ProgressType Success = ProgressType.Count;
        }

        private ProgressType mType;

        public ProgressEventArgs(ProgressType type, string fileName, ResultCode result, string message)
            : base(fileName, result, message)
        {
            mType = type;
        }

        public ProgressType Type
        {
            get { return mType; }
        }
    }

    /// <summary>
    /// Restores a set of RestoreItems from their provider.
    /// </summary>
    public class RestoreCommand
    {
        private ICollection mItems;
        private IBackupProvider mProvider;

        public event ProgressEventHandler Notify;

        public RestoreCommand(ICollection items, IBackupProvider provider)
        {
            mItems = items;
            mProvider = provider;
        }

        public void Run()
        {
            // Reading files back from a store belongs to the restore job, not written yet.
            throw new NotImplementedException("RestoreCommand.Run");
        }
    }

    /// <summary>
    /// The window shown while a RestoreCommand runs.
    /// </summary>
    public class RestoreProgress : Form
    {
        private RestoreCommand mCommand;
        private bool mCancelSelected;

        public RestoreProgress(RestoreCommand command)
        {
            mCommand = command;
            Text = "Restore";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.Dock = DockStyle.Bottom;
            cancel.Click += delegate { mCancelSelected = true; };
            Controls.Add(cancel);
        }

        /// <summary>True once the user asked to cancel.</summary>
        public bool CancelSelected
        {
            get { return mCancelSelected; }
        }

        public void Done()
        {
            Close();
        }

        public void Cancel()
        {
            mCancelSelected = true;
            Close();
        }
    }

    /// <summary>
    /// FTP settings of a destination.
    /// </summary>
    public class FTPConfigurations
    {
    }

    /// <summary>
    /// Everything a restore run needs, and its results.
    /// </summary>
    public class RestoreInfo
    {
        public Control Owner;
        public Hashtable RuleConfig;
        public string BackupDestPath;
        public string RestorePath;
        public bool RestoreToOriginal;
        public RestoreItem[] Items;
        public RuleTask Task;
        public IBackupProvider Provider;
        public IFileStore2 Store;
        public bool AbortProc;
        public RestoreProgress ProgressWnd;
        public int RestoreCount;
        public Hashtable RestoreResults = new Hashtable();

        public RestoreInfo()
        {
        }

        public RestoreInfo(Control owner, Hashtable ruleConfig, string backupDestPath, string restorePath,
            bool restoreToOriginal, RestoreItem[] items, RuleTask task, IBackupProvider provider, IFileStore2 store)
        {
            Owner = owner;
            RuleConfig = ruleConfig;
            BackupDestPath = backupDestPath;
            RestorePath = restorePath;
            RestoreToOriginal = restoreToOriginal;
            Items = items;
            Task = task;
            Provider = provider;
            Store = store;
        }
    }

    /// <summary>
    /// Restores plans from their stores.
    /// </summary>
    public static class RestoreLogic
    {
        public static IFileStore2 GetFileStore(FTPConfigurations config, string providerType, string destPath,
            string backupName, string jobId)
        {
            throw new NotImplementedException("RestoreLogic.GetFileStore");
        }

        public static string PromptPassword(RestoreInfo info)
        {
            throw new NotImplementedException("RestoreLogic.PromptPassword");
        }

        public static RestoreInfo StartRestore(RestoreInfo info)
        {
            throw new NotImplementedException("RestoreLogic.StartRestore");
        }
    }

    /// <summary>
    /// A plan found at a destination, to be made active again.
    /// </summary>
    public class ReactivateInfo
    {
        public delegate void AddBackupHandler(Hashtable ruleConfig, ProcessingRules rules, string planName);

        public event AddBackupHandler DoAddBackup;

        public Control Owner;
        public Hashtable RuleConfig;
        public string PlanName;
        public IFileStore2 Store;

        public ReactivateInfo(Control owner, Hashtable ruleConfig, string planName, IFileStore2 store)
        {
            Owner = owner;
            RuleConfig = ruleConfig;
            PlanName = planName;
            Store = store;
        }
    }

    public static class ReactivateLogic
    {
        public static void Reactivate(ReactivateInfo info)
        {
            throw new NotImplementedException("ReactivateLogic.Reactivate");
        }
    }

    /// <summary>
    /// The plans found at a destination: name -> last backup time, drive, instance id.
    /// </summary>
    public class BackupPlanInfo
    {
        public Hashtable BackupList = new Hashtable();
        public Hashtable LastBackedUpList = new Hashtable();
        public Hashtable DriveList = new Hashtable();
        public Hashtable InstanceIDList = new Hashtable();
        public JobInfo[] BackupInfoList;
    }

    /// <summary>
    /// Where a plan found at a destination is stored.
    /// </summary>
    public class BackupDestinationInfo
    {
        public string ProviderID;
        public string BackupDestPath;
        public string BackupPlanName;
    }
}
