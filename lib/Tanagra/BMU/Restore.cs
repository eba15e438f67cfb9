using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.Utility;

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
    /// Restores a set of RestoreItems from their provider: each item's Instance is written to the
    /// item's Path. Notify tells of each file (Count when restored, Error with the reason), then
    /// FinalText when done or Completed when cancelled.
    /// </summary>
    public class RestoreCommand
    {
        private ICollection mItems;
        private IBackupProvider mProvider;
        private volatile bool mCancel;

        public event ProgressEventHandler Notify;

        public RestoreCommand(ICollection items, IBackupProvider provider)
        {
            mItems = items;
            mProvider = provider;
        }

        /// <summary>
        /// Stops the run before its next file.
        /// </summary>
        internal void Cancel()
        {
            mCancel = true;
        }

        public void Run()
        {
            foreach (RestoreItem item in mItems)
            {
                if (mCancel)
                {
                    DBG.INFO("RestoreCommand::Run() - Cancelled");
                    Raise(ProgressType.Completed, string.Empty, ResultCode.CancelBackup, string.Empty);
                    return;
                }
                try
                {
                    BackupProviderBase provider = (BackupProviderBase)(item.Provider ?? mProvider);
                    IFileStore2 store = provider.Store;
                    // A plan found on a drive has no key here: the password typed for it comes in its config.
                    store.GetInstance(item.Instance, item.Path, Convert.ToString(provider.GetConfig()["Password"] ?? store.GetEncryptionKey()));
                    DBG.INFO("RestoreCommand::Run() - Restored " + item.Instance.Name + " to " + item.Path);
                    Raise(ProgressType.Count, item.Path, ResultCode.Success, string.Empty);
                }
                catch (Exception e)
                {
                    DBG.ERROR("### RestoreCommand::Run() - " + item.Path + " - " + e.ToString());
                    Raise(ProgressType.Error, item.Path, ResultCode.Error, e.Message);
                }
            }
            Raise(ProgressType.FinalText, string.Empty, ResultCode.Success, string.Empty);
        }

        private void Raise(ProgressType type, string fileName, ResultCode result, string message)
        {
            if (Notify != null)
            {
                Notify(this, new ProgressEventArgs(type, fileName, result, message));
            }
        }
    }

    /// <summary>
    /// The window shown while a RestoreCommand runs; its Cancel stops the command.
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
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 60);
            ControlBox = false;
            ShowInTaskbar = false;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.Dock = DockStyle.Bottom;
            cancel.Click += delegate { Cancel(); };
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
            mCommand.Cancel();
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
        /// <summary>
        /// The store of a plan kept in the folder destPath of a drive or share.
        /// </summary>
        public static IFileStore2 GetFileStore(FTPConfigurations config, string providerType, string destPath,
            string backupName, string jobId)
        {
            return new FSFileStore2(destPath, backupName, jobId);
        }

        /// <summary>
        /// Asks for the password of a secure plan found on a drive (info.Store) until the plan's
        /// folder accepts it; "" when the user cancels.
        /// </summary>
        public static string PromptPassword(RestoreInfo info)
        {
            while (true)
            {
                using (Tanagra.DataClad.UI.SetPasswordDialog dialog = new Tanagra.DataClad.UI.SetPasswordDialog())
                {
                    if (dialog.ShowDialog(info.Owner) != DialogResult.OK)
                    {
                        return string.Empty;
                    }
                    if (((FSFileStore2)info.Store).IsPasswordValid(dialog.Password.Text))
                    {
                        return dialog.Password.Text;
                    }
                }
                DBG.WARNING("*** RestoreLogic::PromptPassword() - Wrong password");
                MsgBox.ShowMsg(info.Owner, "Restore", "This is not the password of the backup.", MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
        }

        /// <summary>
        /// Restores info.Items (null: the newest version of every file the plan keeps) from the
        /// plan's store, to their original paths or under info.RestorePath (the source path
        /// without its root, a drive "C:" as "C_"); a second version of one file goes to name.ID.ext.
        /// A progress window with Cancel shows meanwhile. Fills RestoreCount, AbortProc (cancelled)
        /// and RestoreResults: restore_count, restore_folder ("" for the original places),
        /// user_cancelled, restore_errors and restore_msg (RestoreProgressEventArgs), task.
        /// </summary>
        public static RestoreInfo StartRestore(RestoreInfo info)
        {
            // A plan found on a drive has no provider running: one is made from its rule config.
            BackupProviderBase provider = info.Provider as BackupProviderBase;
            if (provider == null)
            {
                provider = new Tanagra.FileCopy.FileCopyBackupProvider2();
                provider.Config(info.RuleConfig);
            }
            ArrayList errors = new ArrayList();
            ArrayList messages = new ArrayList();
            Hashtable items = new Hashtable();
            try
            {
                info.Store = provider.Store;
                foreach (RestoreItem item in (ICollection)info.Items ?? AllItems(provider, null, new ArrayList()))
                {
                    string path = info.RestoreToOriginal ? item.Instance.Name
                        : System.IO.Path.Combine(info.RestorePath, item.Instance.Name.Replace(":", "_").TrimStart('\\', '/'));
                    if (items.ContainsKey(path))
                    {
                        string ext = System.IO.Path.GetExtension(path);
                        path = path.Substring(0, path.Length - ext.Length) + "." + item.Instance.InstanceID + ext;
                    }
                    items[path] = new RestoreItem(item.Provider ?? provider, path, item.Instance);
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### RestoreLogic::StartRestore() - " + e.ToString());
                errors.Add(new RestoreProgressEventArgs(info.BackupDestPath, ResultCode.DestinationNotPresent, e.Message));
                items.Clear();
            }
            DBG.INFO("RestoreLogic::StartRestore() - Restoring " + items.Count + " files to " + (info.RestoreToOriginal ? "their original location" : info.RestorePath));

            int count = 0;
            bool cancelled = false;
            RestoreCommand command = new RestoreCommand(items.Values, provider);
            command.Notify += delegate(object sender, ProgressEventArgs args)
            {
                switch (args.Type)
                {
                    case ProgressType.Count:
                        count++;
                        break;
                    case ProgressType.Error:
                        errors.Add(args);
                        break;
                    case ProgressType.Info:
                        messages.Add(args);
                        break;
                    case ProgressType.Completed:
                        cancelled = true;
                        break;
                }
            };
            info.ProgressWnd = new RestoreProgress(command);
            Form owner = info.Owner == null ? null : info.Owner.FindForm();
            info.ProgressWnd.Show(owner);
            Thread worker = new Thread(command.Run);
            worker.IsBackground = true;
            worker.Start();
            while (!worker.Join(50))
            {
                Application.DoEvents();
            }
            if (!info.ProgressWnd.IsDisposed)
            {
                info.ProgressWnd.Done();
            }

            info.RestoreCount = count;
            info.AbortProc = cancelled;
            info.RestoreResults["restore_count"] = count;
            info.RestoreResults["restore_folder"] = info.RestoreToOriginal ? string.Empty : info.RestorePath;
            info.RestoreResults["user_cancelled"] = cancelled;
            info.RestoreResults["restore_errors"] = errors;
            info.RestoreResults["restore_msg"] = messages;
            // A plan found on a drive may be made active again once its files are back.
            info.RestoreResults["task"] = info.Task == RuleTask.RESTORE_LIST_INACTIVE || info.Task == RuleTask.RESTORE_SELECT
                ? RuleTask.RestoreFiles : info.Task;
            DBG.INFO("RestoreLogic::StartRestore() - Restored " + count + " files, " + errors.Count + " errors" + (cancelled ? ", cancelled" : string.Empty));
            return info;
        }

        /// <summary>
        /// The newest version of every file kept under folder (null: the whole store).
        /// </summary>
        private static ArrayList AllItems(BackupProviderBase provider, string folder, ArrayList items)
        {
            if (folder != null)
            {
                foreach (string file in provider.EnumerateFiles(folder))
                {
                    items.Add(new RestoreItem(provider, null, provider.GetLatestInstance(System.IO.Path.Combine(folder, file))));
                }
            }
            foreach (string sub in provider.EnumerateFolders(folder))
            {
                AllItems(provider, folder == null ? sub : System.IO.Path.Combine(folder, sub), items);
            }
            return items;
        }
    }

    /// <summary>
    /// A plan found at a destination, to be made active again.
    /// </summary>
    public class ReactivateInfo
    {
        public delegate void AddBackupHandler(Hashtable ruleConfig, ProcessingRules rules, string planName);

        public event AddBackupHandler DoAddBackup;

        internal void AddBackup(Hashtable ruleConfig, ProcessingRules rules, string planName)
        {
            if (DoAddBackup != null)
            {
                DoAddBackup(ruleConfig, rules, planName);
            }
        }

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
        /// <summary>
        /// Makes a plan found on a drive one of this computer's plans again: its rules come from
        /// the ProcessingRules.xml in its folder (the rule config's "dest") and its settings from the
        /// rule config (keeping its id, so that it goes on in the same folder), then DoAddBackup
        /// adds it.
        /// </summary>
        public static void Reactivate(ReactivateInfo info)
        {
            Hashtable config = info.RuleConfig;
            string dest = Convert.ToString(config["dest"]);
            ProcessingRules rules = new ProcessingRules();
            rules.ReadXml(System.IO.Path.Combine(dest, "ProcessingRules.xml"));

            string temp = System.IO.Path.GetTempFileName();
            System.IO.File.Delete(temp);
            XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty, temp);
            settings.SaveSettingStr("ProviderSettings", "usermachine", info.PlanName);
            settings.SaveSettingStr("ProviderSettings", "InstanceID", Convert.ToString(config["provider_instance_id"]));
            // The drive keeps no count of versions: a new plan's one older version (stored as 2).
            settings.SaveSettingInt("ProviderSettings", "revisions", 2);
            settings.SaveSettingStr("ProviderSettings", "secure", Convert.ToString(config["secure"] ?? bool.FalseString));
            if (config["Password"] != null)
            {
                settings.SaveSettingStr("ProviderSettings", "encryption_password",
                    Microsoft.Samples.DPAPI.DataProtection.ProtectData((string)config["Password"], "password", 0));
            }
            settings.SaveSettingStr("ProviderSettings", "dest", dest);
            config["provider_instance_settings"] = settings;
            config["rules"] = rules;
            DBG.INFO("ReactivateLogic::Reactivate() - " + info.PlanName + " at " + dest);
            info.AddBackup(config, rules, info.PlanName);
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
