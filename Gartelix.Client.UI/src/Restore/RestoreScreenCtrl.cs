/*
 * Hosts a multi-step restore wizard inside mRightPanel, swapping child screens as the user moves
 * through it. On Load it picks a starting path from two inputs: the product level read in
 * DoBranding, and whichever constructor supplied a single controller or a list. The paths are
 * restoring from the current plan, listing active plans, or searching a destination for inactive
 * plans. Each Show method either re-displays a cached screen or builds a new one, wires that
 * screen's events back to methods here, and records it in mScreenList and mScreenOrderList, which
 * GoBack and RemoveScreen use as the navigation history. mRuleConfig, mStore, mProvider and
 * mRuleTask collect state across screens and are handed to RestoreLogic when the restore starts; a
 * result screen may lead to a reactivation prompt before ExitClicked ends the wizard.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Tanagra.BMU;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;
using Destinations = Gartelix.Client.UI.Destinations;

namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// Signature for ExitClicked; Exit raises it with no arguments when the wizard should close.
    /// </summary>
    public delegate void RestoreExitHandler();
//    public delegate void AddBackupHandler(Hashtable ruleConfig, ProcessingRules rules, string backupName);

    public class RestoreScreenCtrl : UserControl
    {
        #region Member Varibles
        /// <summary>
        /// Compared with ConfigManager.Instance.ProductLevel to choose the single-plan flow; any
        /// other level takes the default branches in Load and DetermineRestoreType.
        /// </summary>
        private const string PRODUCTLEVEL_HOME = "A55497FF-7EAF-47FB-A161-21436488E5D5";

        /// <summary>
        /// Looks up the localized captions and messages for the message boxes, resolved with the
        /// thread UI culture that the constructors set.
        /// </summary>
        private ResourceManager resourcesFormStrings =
            new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built from the branding language when the field initializers run, before either
        /// constructor assigns it to the thread's UI culture.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        private RestoreExitHandler mExitClicked;
        private AddBackupHandler mDoAddBackup;
        /// <summary>
        /// Holds the home level only until DoBranding replaces it from ConfigManager during
        /// construction.
        /// </summary>
        private string mProductLevel = PRODUCTLEVEL_HOME;
        private string mProductName = string.Empty;
        /// <summary>
        /// Name that GetActiveBackupList matches to set mSelectedIndex; later overwritten by the
        /// choice on the inactive-backups screen and passed to the reactivation prompt.
        /// </summary>
        private string mSelectedBackupName = string.Empty;
        /// <summary>
        /// Names in the order first seen across all GetActiveBackupList calls; mSelectedIndex is an
        /// index into this list.
        /// </summary>
        private ArrayList mBackupNames = new ArrayList();
        private bool mAllowSelectFiles;
        private string mBackupDestPath = string.Empty;
        private string mJobID = string.Empty;
        /// <summary>
        /// Current restore mode, changed as the flow advances and passed into RestoreSelectionCtrl
        /// and RestoreInfo, and read by the result-screen branch.
        /// </summary>
        private RuleTask mRuleTask = RuleTask.RESTORE_UNINSTALLED;
        /// <summary>
        /// Active controllers from the list constructor or from GetActiveBackupList; null when the
        /// single-controller constructor was used and no list was built.
        /// </summary>
        private IMessageSinkController[] mControllers;
        private int mSelectedIndex;
        /// <summary>
        /// Cache of built screens keyed by their CtrlKey, so revisiting a step shows the same
        /// instance with its state instead of a new one.
        /// </summary>
        private Hashtable mScreenList = new Hashtable();
        /// <summary>
        /// Gathers plan names, last-backup times, drives, instance IDs and job info;
        /// GetActiveBackupList adds to it, while CheckInstantBackupPlans replaces it with the
        /// helper's result.
        /// </summary>
        private BackupPlanInfo mPlanInfo = new BackupPlanInfo();
        /// <summary>
        /// Controller of the plan being restored, set by the first constructor or by
        /// CheckRestoreOption, and paused and resumed around the restore.
        /// </summary>
        private IMessageSinkController mMSC;
        /// <summary>
        /// Maps each plan name to its controller so CheckRestoreOption can resolve the name that
        /// the active-plans screen reports.
        /// </summary>
        private Hashtable mMSCList = new Hashtable();
        /// <summary>
        /// Visit order of screen keys, which GoBack uses to find the previous screen; RemoveScreen
        /// drops keys so that Back skips steps that no longer apply.
        /// </summary>
        private ArrayList mScreenOrderList = new ArrayList();
        private UserControl mCurrentCtrl;
        private string mRestorePath = string.Empty;
        private string mRestoreLocFormat = string.Empty;
        private int mRestoreCount;
        /// <summary>
        /// Key/value settings handed to RestoreInfo and ReactivateInfo; filled either from the
        /// plan's XML settings file or key by key in GetBackupInfo.
        /// </summary>
        private Hashtable mRuleConfig = new Hashtable();
        private IBackupProvider mProvider;
        private IFileStore2 mStore;
        /// <summary>
        /// Set when a restore starts so that a second StartRestore call returns at once; only the
        /// cancelled path clears it again.
        /// </summary>
        private bool bRestoreInProgress = false;
        /// <summary>
        /// True only when CheckPauseBackup paused a running backup, so that CheckResumeBackup
        /// resumes just what this control paused.
        /// </summary>
        private bool bRestartBackup;
        /// <summary>
        /// Path that the home-level flow searches for inactive plans when no controller was given.
        /// </summary>
        private string mDefaultName = string.Empty;
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip mToolTips;
        private System.Windows.Forms.Panel mLeftPanel;
        private System.Windows.Forms.PictureBox mRestorePictureBox;
        private DevComponents.DotNetBar.PanelEx mRightPanel;
        private Tanagra.Utility.CustomButton mButton;
        private System.Windows.Forms.Label mBoldLabel;

        #endregion

        #region Events

        /// <summary>
        /// Static, so each construction overwrites it with this control's Name as set by
        /// InitializeComponent; the value is shared by all instances.
        /// </summary>
        public static string CtrlKey = string.Empty;

        /// <summary>
        /// Explicit accessors keep subscribers in mExitClicked, which Exit invokes.
        /// </summary>
        public event RestoreExitHandler ExitClicked
        {
            add
            {
                mExitClicked += value;
            }

            remove
            {
                mExitClicked -= value;
            }
        }

        /// <summary>
        /// Keeps subscribers in mDoAddBackup; AddBackup forwards the reactivation's add-backup
        /// request to them.
        /// </summary>
        public event AddBackupHandler DoAddBackup
        {
            add
            {
                mDoAddBackup += value;
            }

            remove
            {
                mDoAddBackup -= value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Used for restoring from one plan. msc may be null, in which case Load looks for inactive
        /// plans under defaultName. The culture is applied before InitializeComponent so that
        /// resources load in the branding language, and DoBranding runs last so it overrides the
        /// field defaults.
        /// </summary>
        public RestoreScreenCtrl(IMessageSinkController msc, string defaultName)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            CtrlKey = this.Name;
            mMSC = msc;
            mDefaultName = defaultName;
            DoBranding();
        }

        /// <summary>
        /// Used for choosing among active plans; a null or empty list makes Load open the
        /// destination screen instead.
        /// </summary>
        public RestoreScreenCtrl(IMessageSinkController[] mscList, string selectedBackupName)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            CtrlKey = this.Name;
            mControllers = mscList;
            mSelectedBackupName = selectedBackupName;
            DoBranding();
        }

        #endregion

        #region RestoreScreenCtrl Load

        /// <summary>
        /// The wait cursor covers the building of the first screen and is reset only after the
        /// chosen path returns.
        /// </summary>
        private void RestoreScreenCtrl_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            switch (mProductLevel)
            {
                case PRODUCTLEVEL_HOME:
                    DBG.INFO("RestoreScreenCtrl::RestoreScreenCtrl_Load() - Backup plan = " + ((mMSC == null) ? "None" : mMSC.GetName()) + ", default backup path = " + mDefaultName);
                    // isFirstPage is true because this is the wizard's opening screen, and no
                    // restore items are preselected.
                    DetermineRestoreType(true, null);
                    break;

                default:

                    if ((mControllers == null) || (mControllers.Length == 0))
                    {
                        DBG.INFO("RestoreScreenCtrl::RestoreScreenCtrl_Load() - No active backups to restore, showing destination list to look for inactive backups");
                        ShowSelectDestination(true);
                    }
                    else
                    {
                        DBG.INFO("RestoreScreenCtrl::RestoreScreenCtrl_Load() - Showing active backups to restore");
                        // Fills mPlanInfo and mSelectedIndex before the list screen is built from
                        // them.
                        GetActiveBackupList(mControllers, mSelectedBackupName);

                        // Set before the list screen is built, so later screens and the restore
                        // receive the active-list task.
                        mRuleTask = RuleTask.RESTORE_LIST_ACTIVE;
                        ShowRestoreSelectedBackup(mPlanInfo.LastBackedUpList, mSelectedIndex);
                    }
                    break;
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #endregion

        #region RestoreScreenCtrl Load Helper Subroutines

        /// <summary>
        /// Runs at the end of both constructors, so mProductLevel and mAllowSelectFiles are known
        /// before Load reads them.
        /// </summary>
        private void DoBranding()
        {
            Branding br = Branding.Instance;
            br.SetFont(this);
            mProductName = br.GetName(Branding.NameType.Av);
            mProductLevel = ConfigManager.Instance.ProductLevel;
            mAllowSelectFiles = br.GetValue(Branding.Config.ALLOW_SELECT_FILES_TO_RESTORE, true);
        }

        /// <summary>
        /// Reveals the message label and button already placed in mRightPanel and raises the panel
        /// above any screen; clicking the button runs Exit.
        /// </summary>
        private void ShowNoBackups()
        {
            DBG.INFO("RestoreScreenCtrl::ShowNoBackups() - No backups found to restore, displaying message to user");
            mBoldLabel.Visible = mButton.Visible = true;
            mRightPanel.BringToFront();
        }

        /// <summary>
        /// There are three outcomes. With a controller and file selection disabled, it goes
        /// straight to the selection screen and loads the plan's saved settings. With a controller
        /// and selection allowed, it shows that one plan as an active list. Without a controller,
        /// it searches mDefaultName at the home level and otherwise only sets the task.
        /// </summary>
        private void DetermineRestoreType(bool isFirstPage, RestoreItem[] restoreItems)
        {
            if (mMSC != null)
            {
                DBG.INFO("RestoreScreenCtrl::DetermineRestoreType() - Restoring from the current backup plan - " + mMSC.GetName());

                switch (mProductLevel)
                {
                    case PRODUCTLEVEL_HOME:
                        mRuleTask = RuleTask.RESTORE_UNINSTALLED;
                        break;

                    default:
                        mRuleTask = RuleTask.RESTORE_LIST_ACTIVE;
                        break;
                }

                if (!mAllowSelectFiles)
                {
                    // All of this runs on the UI thread before control returns to the message
                    // loop. So the lines below fill mRuleConfig, mProvider and mBackupDestPath
                    // before the user can click Restore on the new screen.
                    ShowRestoreSelection(isFirstPage, mRuleTask, restoreItems);

                    // The message sink ID as a string names the instance settings file opened
                    // next.
                    mJobID = mMSC.GetMessageSinkId().ToString();
                    mProvider = (IBackupProvider)mMSC.GetProvider();
                    // Reads this job's instance settings; the "dest" entry of the merged table
                    // gives the backup destination path.
                    XMLSettings.Settings settings = new global::XMLSettings.Settings(string.Empty, ConfigManager.Instance.PathToInstanceSettings(mJobID));
                    mRuleConfig = GetSettingsAll(settings);
                    mBackupDestPath = (string)mRuleConfig["dest"];
                    return;
                }

                // Wraps the one controller in an array so the active-list path can be reused, with
                // the controller's name selected; it is the only entry, at index 0.
                ArrayList ctrls = new ArrayList();
                ctrls.Add(mMSC);
                IMessageSinkController[] mscList = (IMessageSinkController[])ctrls.ToArray(typeof(IMessageSinkController));
                GetActiveBackupList(mscList, mMSC.GetName());
                ShowRestoreSelectedBackup(mPlanInfo.LastBackedUpList, 0);
                return;
            }

            switch (mProductLevel)
            {
                case PRODUCTLEVEL_HOME:
                    mRuleTask = RuleTask.RESTORE_SELECT;
                    DBG.INFO("RestoreScreenCtrl::DetermineRestoreType() - No active backup plans, checking for inactive backup plans from " + mDefaultName);
                    CheckInstantBackupPlans(isFirstPage, mDefaultName);
                    break;
                default:
                    mRuleTask = RuleTask.RESTORE_LIST_INACTIVE;
                    break;
            }
        }

        /// <summary>
        /// Flattens two settings sections into one table. Each returned row holds a key in column 0
        /// and a value in column 1. Instance rows are read second, so on a duplicate key the
        /// Instance value replaces the ProviderSettings one.
        /// </summary>
        private Hashtable GetSettingsAll(XMLSettings.Settings settings)
        {
            Hashtable ht = new Hashtable();

            string[,] settingValue = settings.GetSettingAll("ProviderSettings");
            if (settingValue != null)
            {
                for (int i = 0; i < settingValue.GetLength(0); i++)
                {
                    ht[settingValue[i, 0]] = settingValue[i, 1];
                }
            }

            settingValue = settings.GetSettingAll("Instance");
            if (settingValue != null)
            {
                for (int i = 0; i < settingValue.GetLength(0); i++)
                {
                    ht[settingValue[i, 0]] = settingValue[i, 1];
                }
            }
            return ht;
        }

        /// <summary>
        /// Adds each controller's name, last backup time and controller object to the shared
        /// tables, skipping names already present, so repeated calls create no duplicates. Example:
        /// names A then B with selectedBackupName B give mSelectedIndex 1. If no name matches,
        /// mSelectedIndex keeps its previous value, which is 0 at first.
        /// </summary>
        private void GetActiveBackupList(IMessageSinkController[] mscList, string selectedBackupName)
        {
            mControllers = mscList;

            foreach (IMessageSinkController msc in mControllers)
            {
                string name = msc.GetName();
                if (!mBackupNames.Contains(name))
                {
                    mBackupNames.Add(name);
                }

                if (!mPlanInfo.BackupList.Contains(name))
                {
                    mPlanInfo.BackupList.Add(name, name);
                }

                if (!mPlanInfo.LastBackedUpList.Contains(name))
                {
                    mPlanInfo.LastBackedUpList.Add(name, msc.GetLastBackupTime());
                }

                if (!mMSCList.Contains(name))
                {
                    mMSCList.Add(name, msc);
                }

                if (name == selectedBackupName)
                {
                    mSelectedIndex = mBackupNames.IndexOf(name);
                }
            }
        }

        /// <summary>
        /// The helper returns the plan info to keep, so mPlanInfo is replaced rather than merged.
        /// An empty BackupList shows the no-backups message instead of a screen.
        /// </summary>
        private void CheckInstantBackupPlans(bool isFirstPage, string defaultPath)
        {
            mPlanInfo = BackupPlansHelper.GetAllExternalDevicesBackupsFromPath(defaultPath, mPlanInfo);

            if (mPlanInfo.BackupList.Count == 0)
            {
                ShowNoBackups();
                return;
            }

            mRuleTask = RuleTask.RESTORE_SELECT;
            ShowRestoreInactive(isFirstPage, mPlanInfo.LastBackedUpList);
        }

        #endregion

        #region Controller Subroutines

        /// <summary>
        /// Reached through DontSeeBackupClicked. The selection and file screens leave the history
        /// so Back from the next screen skips them, though their instances stay cached. The
        /// uninstalled task searches the default path again; any other task switches to browsing
        /// destinations.
        /// </summary>
        private void GetInactivePlans()
        {
            RemoveScreen(RestoreSelectionCtrl.CtrlKey);
            RemoveScreen(RestoreSelectedFilesCtrl.CtrlKey);

            switch (mRuleTask)
            {
                case RuleTask.RESTORE_UNINSTALLED:
                    CheckInstantBackupPlans(false, mDefaultName);
                    break;
                default:
                    mRuleTask = RuleTask.RESTORE_LIST_INACTIVE;
                    ShowSelectDestination(false);
                    break;
            }
        }

        #region Build Panels

        /// <summary>
        /// If the destination screen was built before, it is only brought forward, and the new
        /// isFirstPage value is not applied to it.
        /// </summary>
        private void ShowSelectDestination(bool isFirstPage)
        {
            string ctrlKey = Destinations.SelectDestinationCtrl.CtrlKey;
            
            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowSelectDestination() - Showing SelectDestination screen");

            Destinations.SelectDestinationCtrl ctrl = new Gartelix.Client.UI.Destinations.SelectDestinationCtrl(isFirstPage);
            ctrl.Dock = DockStyle.Fill;
            ctrl.NextClicked += new Gartelix.Client.UI.Destinations.SelectDestinationCtrl.NextHandler(DoGetInactiveBackups);
            ctrl.BackClicked += new Gartelix.Client.UI.Destinations.SelectDestinationCtrl.BackHandler(GoBack);
            ctrl.CancelClicked += new Gartelix.Client.UI.Destinations.SelectDestinationCtrl.CancelHandler(Exit);

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = Gartelix.Client.UI.Destinations.SelectDestinationCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Next handler of the destination screen. The helper fills the plan tables through ref
        /// arguments. The method returns false when it showed a dialog or an error, and true
        /// otherwise.
        /// </summary>
        private bool DoGetInactiveBackups(RegisteredProvider selectedDestination, string selectedPath)
        {
            try
            {
                // Disposes any earlier inactive-list screen, so ShowRestoreInactive builds a new
                // one from the fresh list instead of re-showing the cached one with old data.
                RemoveScreen(RestoreInactiveCtrl.CtrlKey, true);

                Cursor.Current = Cursors.WaitCursor;

                JobInfo[] backupInfoList = BackupPlansHelper.GetInactiveBackups(
                    selectedDestination, selectedPath,
                    ref mPlanInfo.BackupList, ref mPlanInfo.LastBackedUpList,
                    ref mPlanInfo.DriveList, ref mPlanInfo.InstanceIDList);
                mPlanInfo.BackupInfoList = backupInfoList;

                // There are three cases. Jobs found with no plan names open the store/job dialog.
                // Jobs found with names show the list. No jobs show the dialog only for the
                // inactive-list or recovery tasks; otherwise the method returns true with nothing
                // new shown.
                if ((backupInfoList != null) && (backupInfoList.Length > 0))
                {
                    if (mPlanInfo.BackupList.Count == 0)
                    {
                        Tanagra.DataClad.UI.SelectStoreJobForm selectBackupPlan = new Tanagra.DataClad.UI.SelectStoreJobForm(null, mRuleTask);
                        selectBackupPlan.ShowDialog();
                        return false;
                    }

                    mRuleTask = RuleTask.RESTORE_LIST_INACTIVE;
                    ShowRestoreInactive(false, mPlanInfo.LastBackedUpList);
                }
                else if ((mRuleTask == RuleTask.RESTORE_LIST_INACTIVE) || (mRuleTask == RuleTask.RESTORE_RECOVERY))
                {
                    Tanagra.DataClad.UI.SelectStoreJobForm selectBackupPlan = new Tanagra.DataClad.UI.SelectStoreJobForm(null, mRuleTask);
                    selectBackupPlan.ShowDialog();
                    return false;
                }

                return true;
            }
            catch (VersionMismatchException)
            {
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("VersionMismatchExceptionWindowTitle.Text"),
                    string.Format(resourcesFormStrings.GetString("VersionMismatchException.Text"), mProductName, selectedPath),
                    Tanagra.Utility.MsgBox.MsgIcons.MSG_WARNING, Tanagra.Utility.MsgBox.MsgButtons.OK);
                return false;
            }
            catch (Exception e)
            {
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("Error.Text"),
                    string.Format(resourcesFormStrings.GetString("ErrorOccurred.Text"), e.Message),
                    Tanagra.Utility.MsgBox.MsgIcons.MSG_ERROR, Tanagra.Utility.MsgBox.MsgButtons.OK);
                return false;
            }
            finally
            {
                // Runs on every return and exception path, restoring the cursor set above.
                Cursor.Current = Cursors.Default;
            }
        }

        private void ShowRestoreInactive(bool isFirstPage, Hashtable backupList)
        {
            string ctrlKey = RestoreInactiveCtrl.CtrlKey;

            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowRestoreInactive() - Showing RestoreInactive screen");

            RestoreInactiveCtrl ctrl = new RestoreInactiveCtrl(isFirstPage, backupList);
            ctrl.Dock = DockStyle.Fill;
            ctrl.NextClicked += new RestoreInactiveCtrl.NextHandler(CheckSelectedBackup);
            ctrl.BackClicked += new RestoreInactiveCtrl.BackHandler(GoBack);
            ctrl.CancelClicked += new RestoreInactiveCtrl.CancelHandler(Exit);

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = RestoreInactiveCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Acts only when the inactive list is the current screen, since SelectedItem is read from
        /// it. An empty selection or a failed info lookup leaves the user on that screen.
        /// </summary>
        private void CheckSelectedBackup()
        {
            if (!(mCurrentCtrl is RestoreInactiveCtrl))
            {
                return;
            }

            mSelectedBackupName = ((RestoreInactiveCtrl)mCurrentCtrl).SelectedItem;

            if (string.IsNullOrEmpty(mSelectedBackupName))
            {
                DBG.WARNING("*** RestoreScreenCtrl::CheckSelectedBackup() - No backup selected to restore, return");
                return;
            }

            bool status = GetBackupInfo();
            if (!status)
            {
                DBG.WARNING("*** RestoreScreenCtrl::CheckSelectedBackup() - Could not get backup info, return");
                return;
            }

            ShowRestoreSelection(false, mRuleTask, null);
        }

        /// <summary>
        /// Builds mRuleConfig from the chosen inactive plan's destination and opens its file store.
        /// Returns false when there is no destination info, or when an encrypted backup's password
        /// prompt comes back null or empty.
        /// </summary>
        private bool GetBackupInfo()
        {
            DBG.INFO("RestoreScreenCtrl::GetBackupInfo() - Selected backup to restore = " + mSelectedBackupName);

            BackupDestinationInfo info = BackupPlansHelper.GetDestinationInfo(mPlanInfo, mSelectedBackupName);

            if (info == null) 
            {
                DBG.WARNING("*** RestoreScreenCtrl::GetBackupInfo() - Could not get destination info, return");
                return false;
            }

            string providerType = info.ProviderID;
            mRuleConfig["provider_type"] = providerType;

            // The name is looked up in InstanceIDList and the ID is upper-cased before it is
            // stored and passed to GetFileStore.
            string jobID = mPlanInfo.InstanceIDList[mSelectedBackupName].ToString().ToUpper();
            mRuleConfig["provider_instance_id"] = jobID;

            mBackupDestPath = info.BackupDestPath;
            mRuleConfig["dest"] = mBackupDestPath;

            string backupName = info.BackupPlanName;
            mRuleConfig["provider_instance_name"] = backupName;

            // Whatever the "FTPConfig" entry holds, null included, is passed through to
            // GetFileStore.
            FTPConfigurations config = (FTPConfigurations)mRuleConfig["FTPConfig"];
            mStore = RestoreLogic.GetFileStore(config, providerType, mBackupDestPath, backupName, jobID);

            #region Check if Backup is Secured
            bool bIsEncrypted = false;
            // Defaults to not secure, so a plan with no matching JobInfo is treated as
            // unencrypted.
            mRuleConfig["secure"] = bool.FalseString;

            if (mPlanInfo.BackupInfoList != null)
            {
                // Matches on the plan name taken from the destination info and stops at the first
                // match.
                foreach (JobInfo bkupinfo in mPlanInfo.BackupInfoList)
                {
                    if (bkupinfo.Name == backupName)
                    {
                        bIsEncrypted = bkupinfo.IsEncrypted;
                        mRuleConfig["secure"] = bIsEncrypted.ToString();

                        break;
                    }
                }
            }

            if (bIsEncrypted)
            {
                RestoreInfo ri = new RestoreInfo();
                ri.Store = mStore;
                // The prompt receives the opened store through a RestoreInfo that carries nothing
                // else set here.
                string restorepwd = RestoreLogic.PromptPassword(ri);
                if (string.IsNullOrEmpty(restorepwd)) //case of prompt password closed.
                {
                    return false;
                }
                // Kept in mRuleConfig, which StartRestore passes into RestoreInfo.
                mRuleConfig["Password"] = restorepwd;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Also serves as the ContinueHandler of the file-selection screen, in which case
        /// restoreItems carries the chosen files. A cached instance is re-shown without applying
        /// the new task or items.
        /// </summary>
        private void ShowRestoreSelection(bool isFirstPage, RuleTask task, RestoreItem[] restoreItems)
        {
            string ctrlKey = RestoreSelectionCtrl.CtrlKey;

            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowRestoreSelection() - Showing RestoreSelection screen");

            RestoreSelectionCtrl ctrl = new RestoreSelectionCtrl(isFirstPage, task, restoreItems);
            ctrl.Dock = DockStyle.Fill;
            ctrl.RestoreClicked += new RestoreSelectionCtrl.RestoreHandler(StartRestore);
            ctrl.CancelClicked += new RestoreSelectionCtrl.CancelHandler(Exit);
            ctrl.BackClicked += new RestoreSelectionCtrl.BackHandler(GoBack);

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = RestoreSelectionCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Next leads to CheckRestoreOption, and DontSeeBackupClicked leads to GetInactivePlans.
        /// </summary>
        private void ShowRestoreSelectedBackup(Hashtable backupList, int selectedIndex)
        {
            string ctrlKey = RestoreSelectedBackupCtrl.CtrlKey;

            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowRestoreSelectedBackup() - Showing RestoreSelectedBackup screen");

            RestoreSelectedBackupCtrl ctrl = new RestoreSelectedBackupCtrl(backupList, selectedIndex);
            ctrl.Dock = DockStyle.Fill;
            ctrl.DontSeeBackupClicked += new RestoreSelectedBackupCtrl.DontSeeBackupHandler(GetInactivePlans);
            ctrl.NextClicked += new RestoreSelectedBackupCtrl.NextHandler(CheckRestoreOption);
            ctrl.CancelClicked += new RestoreSelectedBackupCtrl.CancelHandler(Exit);

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = RestoreSelectedBackupCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Unlike the other Show methods, a cached instance is updated with the new controller so
        /// that it reflects the newly chosen plan.
        /// </summary>
        private void ShowRestoreSelectedFiles(IMessageSinkController msc)
        {
            string ctrlKey = RestoreSelectedFilesCtrl.CtrlKey;

            UserControl ctrlTemp = DisplayScreen(ctrlKey);
            if (ctrlTemp != null)
            {
                ((RestoreSelectedFilesCtrl)ctrlTemp).UpdateSelectedBackup(msc);
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowRestoreSelectedFiles() - Showing RestoreSelectedFiles screen");

            RestoreSelectedFilesCtrl ctrl = new RestoreSelectedFilesCtrl(msc);
            ctrl.Dock = DockStyle.Fill;
            ctrl.BackClicked += new RestoreSelectedFilesCtrl.BackHandler(GoBack);
            ctrl.ContinueClicked += new RestoreSelectedFilesCtrl.ContinueHandler(ShowRestoreSelection);
            
            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = RestoreSelectedFilesCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        #endregion

        #region Controller Functions

        /// <summary>
        /// Next handler of the active-plans screen. It removes the destination and inactive screens
        /// from the history, then resolves the chosen name to its controller.
        /// </summary>
        private void CheckRestoreOption(string selectedBackup, int selectedIndex, bool restoreAll)
        {
            RemoveScreen(Destinations.SelectDestinationCtrl.CtrlKey);
            RemoveScreen(RestoreInactiveCtrl.CtrlKey);

            try
            {
                mMSC = (IMessageSinkController)mMSCList[selectedBackup];

                Tanagra.DataClad.Utility.StatusCode status = mMSC.GetStatus();
                // Each flag is tested on its own within the bit set; for example, a status
                // carrying MSC_REBUILD plus any other bits still matches and blocks the restore.
                if (((status & Tanagra.DataClad.Utility.StatusCode.MSC_INITIALIZING) == Tanagra.DataClad.Utility.StatusCode.MSC_INITIALIZING) || ((status & Tanagra.DataClad.Utility.StatusCode.MSC_REBUILD) == Tanagra.DataClad.Utility.StatusCode.MSC_REBUILD))
                {
                    DBG.WARNING("*** RestoreScreenCtrl::CheckRestoreOption() - Backup is still initializing or rebuilding, asking user to select another backup to restore");
                    MsgBox.ShowMsg(this, resourcesFormStrings.GetString("Error.Text"),
                        resourcesFormStrings.GetString("SelectAnotherBackupToRestore.Text"),
                        Tanagra.Utility.MsgBox.MsgIcons.MSG_WARNING, Tanagra.Utility.MsgBox.MsgButtons.OK);
                    return;
                }

                // Kept for StartRestore, which passes it into RestoreInfo.
                mProvider = (IBackupProvider)mMSC.GetProvider();

                // Drops the other route's screen from the history, so Back from the next screen
                // returns to the list rather than to a screen left over from an earlier choice.
                if (restoreAll)
                {
                    RemoveScreen(RestoreSelectedFilesCtrl.CtrlKey);
                    DBG.INFO("RestoreScreenCtrl::CheckRestoreOption() - User wants to restore all files from backup " + selectedBackup);
                    ShowRestoreSelection(false, mRuleTask, null);
                }
                else
                {
                    RemoveScreen(RestoreSelectionCtrl.CtrlKey);
                    DBG.INFO("RestoreScreenCtrl::CheckRestoreOption() - User wants to select files to restore from backup " + selectedBackup);
                    ShowRestoreSelectedFiles(mMSC);
                }
            }
            catch (Exception e)
            {
                DBG.WARNING("*** RestoreScreenCtrl::CheckRestoreOption() - Error, asking user to select another backup to restore" + e.ToString());
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("Error.Text"),
                    resourcesFormStrings.GetString("SelectAnotherBackupToRestore.Text"),
                    Tanagra.Utility.MsgBox.MsgIcons.MSG_ERROR, Tanagra.Utility.MsgBox.MsgButtons.OK);
            }
        }

        #endregion

        #region Restore Backup Logic

        /// <summary>
        /// Does nothing when there is no controller or it is already paused; otherwise it pauses
        /// the controller and records that it must be resumed.
        /// </summary>
        private void CheckPauseBackup()
        {
            if (mMSC == null)
            {
                return;
            }

            if (!mMSC.IsPaused())
            {
                bRestartBackup = true;
                mMSC.Pause(-1, true);
                DBG.INFO("RestoreScreenCtrl::CheckPauseBackup() - Backup paused so we can restore");
            }
        }

        private void CheckResumeBackup()
        {
            if (bRestartBackup)
            {
                if (mMSC != null)
                {
                    mMSC.Resume();
                    DBG.INFO("RestoreScreenCtrl::CheckResumeBackup() - Backup restarted after restore");
                }
                bRestartBackup = false;
            }
        }

        /// <summary>
        /// RestoreClicked handler of the selection screen. It requires a restore path unless
        /// restoring to the original location, builds RestoreInfo from the gathered state, pauses
        /// the plan's backup around RestoreLogic.StartRestore, then shows the results.
        /// </summary>
        private void StartRestore(string restorePath, bool restoreToOriginalLoc, RestoreItem[] restoreItems)
        {
            if (bRestoreInProgress)
            {
                return;
            }

            mRestorePath = restorePath;

            if ((!restoreToOriginalLoc) && (string.IsNullOrEmpty(mRestorePath)))
            {
                DBG.WARNING("*** RestoreScreenCtrl::StartRestore() - User selected to not restore to original location, but did not select a restore path, display message to user");
                Tanagra.Utility.MsgBox.ShowMsg(this, resourcesFormStrings.GetString("SelectRestoreLocationCaption.Text"),
                    resourcesFormStrings.GetString("SelectRestoreLocationMsg.Text"), Tanagra.Utility.MsgBox.MsgIcons.MSG_WARNING,
                    Tanagra.Utility.MsgBox.MsgButtons.OK);
                return;
            }

            RestoreInfo ri = new RestoreInfo(this, mRuleConfig, mBackupDestPath, mRestorePath, restoreToOriginalLoc,
                restoreItems, mRuleTask, mProvider, mStore);

            Cursor.Current = Cursors.WaitCursor;
            bRestoreInProgress = true;

            // A null item list comes from the route without file selection, and only that route
            // checks for abort or cancel.
            bool isFromAdvanced = false;

            if (restoreItems == null)
            { 
                isFromAdvanced = true; 
            }

            // Pausing before and resuming after means a backup paused by this call does not stay
            // paused once the restore returns.
            CheckPauseBackup();
            ri = RestoreLogic.StartRestore(ri);
            CheckResumeBackup();

            if (isFromAdvanced)
            {
                // On cancel the flag is cleared so Restore can be clicked again, and no result
                // screen is shown.
                if (ri.AbortProc || ri.ProgressWnd.CancelSelected)
                {
                    bRestoreInProgress = false;
                    DBG.WARNING("*** RestoreScreenCtrl::StartRestore() - User cancelled restore");
                    return;
                }
            }
            
            Cursor.Current = Cursors.Default;

            // Copied back from the returned RestoreInfo; mStore feeds DoReactivate, and
            // mRestoreCount decides in ShowRestoreResult whether reactivation is offered.
            mProvider = ri.Provider;
            mStore = ri.Store;
            mRestoreCount = ri.RestoreCount;

            ShowRestoreResult(ri.RestoreResults);
        }

        private void ShowRestoreResult(Hashtable ht)
        {
            string ctrlKey = RestoreResultCtrl.CtrlKey;

            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowRestoreResult() - Showing RestoreResult screen");

            RestoreResultCtrl ctrl = new RestoreResultCtrl(ht);
            ctrl.Dock = DockStyle.Fill;
            
            // Next leads to reactivation only for the inactive-list or select tasks, when the
            // restore went to the original location (empty path) and restored at least one item.
            // Example: RESTORE_SELECT with "" and 3 items gives Next; the same with a chosen
            // folder, or with 0 items, gives Exit.
            if ((mRuleTask == RuleTask.RESTORE_LIST_INACTIVE) || (mRuleTask == RuleTask.RESTORE_SELECT))
            {
                if ((mRestorePath == string.Empty) && (mRestoreCount > 0))
                {
                    ctrl.NextClicked += new RestoreResultCtrl.NextHandler(ShowReactivatePrompt);
                }
                else
                {
                    ctrl.ExitClicked += new RestoreResultCtrl.ExitHandler(Exit);
                }
            }
            else
            {
                ctrl.ExitClicked += new RestoreResultCtrl.ExitHandler(Exit);
            }

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = RestoreResultCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Shows the prompt for the plan chosen on the inactive screen; its Done button reports the
        /// user's answer to CheckRestoreReactivate.
        /// </summary>
        private void ShowReactivatePrompt()
        {
            string ctrlKey = ReactivatePromptCtrl.CtrlKey;

            if (DisplayScreen(ctrlKey) != null)
            {
                return;
            }

            DBG.INFO("RestoreScreenCtrl::ShowReactivatePrompt() - Showing ReactivatePrompt screen");

            ReactivatePromptCtrl ctrl = new ReactivatePromptCtrl(mSelectedBackupName);
            ctrl.Dock = DockStyle.Fill;
            ctrl.DoneClicked += new ReactivatePromptCtrl.DoneHandler(CheckRestoreReactivate);

            mRightPanel.Controls.Add(ctrl);
            ctrl.BringToFront();

            ctrlKey = ReactivatePromptCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, ctrl);
        }

        /// <summary>
        /// Switches to the recovery task and records it in mRuleConfig before reactivating. The
        /// wizard exits whether or not reactivation was chosen or succeeded.
        /// </summary>
        private void CheckRestoreReactivate(bool reactivate)
        {
            if (reactivate)
            {
                mRuleTask = RuleTask.RESTORE_RECOVERY;
                mRuleConfig["task"] = mRuleTask;

                DoReactivate();
            }

            Exit();
        }

        /// <summary>
        /// Errors are logged and shown as a reactivation error; they do not stop the Exit that
        /// follows in CheckRestoreReactivate.
        /// </summary>
        private void DoReactivate()
        {
            try
            {
                ReactivateInfo ri = new ReactivateInfo(this, mRuleConfig, mSelectedBackupName, mStore);
                ri.DoAddBackup += new ReactivateInfo.AddBackupHandler(AddBackup);
                ReactivateLogic.Reactivate(ri);
            }
            catch (Exception e)
            {
                DBG.ERROR("*** RestoreScreenCtrl::DoReactivate() - " + e.ToString());
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("ReactivationError.Text"),
                    resourcesFormStrings.GetString("ReactivationErrorMsg.Text"),
                    Tanagra.Utility.MsgBox.MsgIcons.MSG_ERROR, Tanagra.Utility.MsgBox.MsgButtons.OK);
            }
        }

        #endregion

        #region Helper Subroutines

        /// <summary>
        /// Relays the request to the DoAddBackup subscribers; with none, it is dropped.
        /// </summary>
        private void AddBackup(Hashtable ruleConfig, ProcessingRules rules, string backupName)
        {
            if (mDoAddBackup != null)
            {
                mDoAddBackup(ruleConfig, rules, backupName);
            }
        }

        /// <summary>
        /// Re-shows a cached screen and makes it current, also re-adding its key at the end of the
        /// history if RemoveScreen had taken it out. Returns null when the key is empty or not
        /// cached, which tells the Show methods to build a new screen.
        /// </summary>
        private UserControl DisplayScreen(string ctrlKey)
        {
            UserControl ctrl = null;

            if ((!string.IsNullOrEmpty(ctrlKey)) && (mScreenList.Contains(ctrlKey)))
            {
                ctrl = (UserControl)mScreenList[ctrlKey];
                ctrl.BringToFront();
                mCurrentCtrl = ctrl;

                SetCurrentScreen(ctrlKey, ctrl);
            }

            return ctrl;
        }

        /// <summary>
        /// Both adds are skipped for a key already present, so a revisited screen keeps its first
        /// place in the history.
        /// </summary>
        private void SetCurrentScreen(string ctrlKey, UserControl ctrl)
        {
            mCurrentCtrl = ctrl;
            if (!mScreenList.Contains(ctrlKey))
            {
                mScreenList.Add(ctrlKey, ctrl);
            }

            if (!mScreenOrderList.Contains(ctrlKey))
            {
                mScreenOrderList.Add(ctrlKey);
            }
        }

        /// <summary>
        /// Leaves the control cached so it can be re-shown later; only its history entry goes.
        /// </summary>
        private void RemoveScreen(string ctrlKey)
        {
            RemoveScreen(ctrlKey, false);
        }

        /// <summary>
        /// With closeCtrl, the cached control is also disposed and forgotten, so the next Show call
        /// builds a new one.
        /// </summary>
        private void RemoveScreen(string ctrlKey, bool closeCtrl)
        {
            if (string.IsNullOrEmpty(ctrlKey))
            {
                return;
            }

            if (mScreenOrderList.Contains(ctrlKey))
            {
                mScreenOrderList.Remove(ctrlKey);
            }

            if (closeCtrl)
            {
                foreach (string sKey in mScreenList.Keys)
                {
                    if (sKey == ctrlKey)
                    {
                        UserControl ctrl = (UserControl)mScreenList[sKey];
                        ctrl.Dispose();
                        // The break right after Remove stops the enumeration before it continues
                        // over the changed table.
                        mScreenList.Remove(sKey);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the entry before ctrlKey in the history. With one entry or fewer, nothing happens.
        /// If ctrlKey is first or absent, it is re-displayed when cached. Example: with history
        /// [Dest, Inactive, Selection], Back from Selection shows Inactive.
        /// </summary>
        private void GoBack(string ctrlKey)
        {
            if (string.IsNullOrEmpty(ctrlKey))
            {
                return;
            }

            if (mScreenOrderList.Count > 1)
            {
                string nextScreen = ctrlKey;
                int index = mScreenOrderList.IndexOf(ctrlKey);

                if ((index > -1) && (index > 0))
                {
                    nextScreen = mScreenOrderList[index - 1].ToString();
                }

                DisplayScreen(nextScreen);
            }
        }

        #endregion

        #endregion

        #region Button Events

        private void mButton_Click(object sender, EventArgs e)
        {
            DBG.INFO("RestoreScreenCtrl::mButton_Click() - Exit button clicked");
            Exit();
        }

        /// <summary>
        /// Raises ExitClicked only when something has subscribed; otherwise it does nothing.
        /// </summary>
        private void Exit()
        {
            if (mExitClicked != null)
            {
                DBG.INFO("RestoreScreenCtrl::Exit() - Exiting Restore");
                mExitClicked();
            }
        }

        #endregion

        #region Windows Code

        /// <summary>
        /// Screens added to mRightPanel are child controls of this one, so base.Dispose disposes
        /// them along with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, text and images come from the resource file. Name becomes "RestoreScreenCtrl",
        /// which the constructors copy into CtrlKey, and the Load handler that starts the wizard is
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(RestoreScreenCtrl));

            this.mToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.mLeftPanel = new System.Windows.Forms.Panel();
            this.mRestorePictureBox = new System.Windows.Forms.PictureBox();
            this.mRightPanel = new DevComponents.DotNetBar.PanelEx();
            this.mButton = new Tanagra.Utility.CustomButton();
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mLeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mRestorePictureBox)).BeginInit();
            this.mRightPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // mToolTips
            // 
            this.mToolTips.AutoPopDelay = 5000;
            this.mToolTips.InitialDelay = 1000;
            this.mToolTips.ReshowDelay = 500;
            // 
            // mLeftPanel
            // 
            this.mLeftPanel.Controls.Add(this.mRestorePictureBox);
            resources.ApplyResources(this.mLeftPanel, "mLeftPanel");
            this.mLeftPanel.Name = "mLeftPanel";
            // 
            // mRestorePictureBox
            // 
            this.mRestorePictureBox.BackgroundImage = FormStrings.restore_graphic;
            resources.ApplyResources(this.mRestorePictureBox, "mRestorePictureBox");
            this.mRestorePictureBox.Name = "mRestorePictureBox";
            this.mRestorePictureBox.TabStop = false;
            // 
            // mRightPanel
            // 
            this.mRightPanel.Controls.Add(this.mButton);
            this.mRightPanel.Controls.Add(this.mBoldLabel);
            resources.ApplyResources(this.mRightPanel, "mRightPanel");
            this.mRightPanel.Name = "mRightPanel";
            this.mRightPanel.Style.BackColor1.Color = System.Drawing.Color.White;
            this.mRightPanel.Style.BackColor2.Color = System.Drawing.Color.White;
            this.mRightPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Diagonal;
            // 
            // mButton
            // 
            resources.ApplyResources(this.mButton, "mButton");
            this.mButton.BackColor = System.Drawing.Color.Transparent;
            this.mButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mButton.ClickImage")));
            this.mButton.CornerRadius = 0;
            this.mButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mButton.DisableImage")));
            this.mButton.ForeColor = System.Drawing.Color.Black;
            this.mButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mButton.HoverImage")));
            this.mButton.Name = "mButton";
            this.mButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mButton.NormalImage")));
            this.mButton.ShieldIcon = false;
            this.mButton.Click += new System.EventHandler(this.mButton_Click);
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // RestoreScreenCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mRightPanel);
            this.Controls.Add(this.mLeftPanel);
            this.DoubleBuffered = true;
            this.Name = "RestoreScreenCtrl";
            this.Load += new System.EventHandler(this.RestoreScreenCtrl_Load);
            this.mLeftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mRestorePictureBox)).EndInit();
            this.mRightPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
