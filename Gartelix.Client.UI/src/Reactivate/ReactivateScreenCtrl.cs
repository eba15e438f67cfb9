#region Using directives

// System
using System;
using System.Data;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Reflection;
using System.Resources;
using System.Runtime;
using System.Windows.Forms;

// System ext
using DevComponents.DotNetBar;

// Tanagra
using Tanagra.BMU.BusinessLogic;
using Tanagra.BMU.CustomControls;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.Interop;
using Tanagra.Gartelix.Databases.VistawebBackupForSBS.Engine;
using Tanagra.Utility;

// Client
using Gartelix.Client.UI.Destinations;
using MessageBox = Tanagra.Utility.MsgBox;
using System.Collections.Generic;
using Tanagra.DataClad.DataAccess;
using Gartelix.Client.UI.Restore;

#endregion

namespace Gartelix.Client.UI.Reactivate
{
	/// <summary>
	/// Summary description for ReactivateScreenCtrl.
	/// </summary>
	public class ReactivateScreenCtrl : System.Windows.Forms.UserControl
	{
		#region Events

		/// <summary>
		/// Event to be raised when all of the RestoreScreenCtrl has finished and it's ok to advance
		/// to the next application in the app list (next screen)
		/// </summary>
		public event ReactivateExitHandler ExitClicked;

		/// <summary>
		/// Event to raise when the reactivation adds a backup
		/// </summary>
		public event AddBackupHandler DoAddBackup;

		#endregion

		#region Data

		// A way to get at the current culture strings
		private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Culture built from the branded language with user overrides off. The constructors apply
		/// it to the UI thread before controls are built, and DoReactivate applies it again, so
		/// resource lookups use that language.
		/// </summary>
		private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

		private string mProductName = String.Empty;
        private ArrayList mBackupNames = new ArrayList();

		/// <summary>
		/// Name of the plan chosen on the inactive list. It is the key into
		/// mPlanInfo.InstanceIDList and is handed to RestorePromptCtrl and ReactivateInfo.
		/// </summary>
		private string mSelectedBackup = string.Empty;
		/// <summary>
		/// Set by GetBackupInfo from the destination info. It feeds mRuleConfig["dest"], the file
		/// store and the RestoreInfo built in StartRestore.
		/// </summary>
		private string mBackupDestPath = string.Empty;
        private string mJobID = string.Empty;

        /// <summary>
        /// Decides between the normal and vault branches. It is set by the constructor, reset by
        /// the search methods, mapped to VaultRestore in StartRestore when it is Vault, and written
        /// into mRuleConfig["task"] by DoReactivate.
        /// </summary>
        private RuleTask mRuleTask = RuleTask.Reactivate; // from vista-free, only normal reactivate needed for restores.

		/// <summary>
		/// Child screens keyed by each screen type's static CtrlKey. The Show methods redisplay a
		/// cached screen instead of building a second one, and RemoveScreen with closeCtrl disposes
		/// a screen and drops it.
		/// </summary>
		private Hashtable mScreenList = new Hashtable();
		/// <summary>
		/// Holds hashtables keyed by backup name. They are filled either by the second constructor
		/// or by the BackupPlansHelper searches, which replace them.
		/// </summary>
		private BackupPlanInfo mPlanInfo = new BackupPlanInfo();

		private Hashtable mMSCList = new Hashtable();
		/// <summary>
		/// Screen keys in the order they were first shown. GoBack steps to the entry before the
		/// current one, and a key is added only once, so showing a screen again does not move it.
		/// </summary>
		private ArrayList mScreenOrderList = new ArrayList();

        private string mReactivatePath = String.Empty;
        private string mReactivateLocFormat = String.Empty;

        /// <summary>
        /// Chooses what the Load handler shows first, so it must be set in the constructor.
        /// </summary>
        private UIFlow mUIFlow;
        /// <summary>
        /// Settings bag filled step by step. GetBackupInfo adds provider, instance, destination,
        /// plan name, secure flag and password, and StartRestore or DoReactivate then set "task"
        /// before handing it on.
        /// </summary>
        private Hashtable mRuleConfig = new Hashtable();
        /// <summary>
        /// File store opened by GetBackupInfo for the chosen plan. It is shared by the password
        /// prompt, the restore and the reactivation.
        /// </summary>
        private IFileStore2 mStore; 

        /// <summary>
        /// Reentry guard for StartRestore. It is cleared only when the restore is aborted or
        /// cancelled, so after a completed restore a later call returns at once.
        /// </summary>
        private bool bRestoreInProgress = false;
        /// <summary>
        /// Copied from the restore result after a completed restore.
        /// </summary>
        private int mRestoreCount = 0;
        private string mdefaultName = string.Empty;
		#endregion

		#region Declarations
		// Child UserControl
		private System.Windows.Forms.ToolTip mToolTips;
		private Tanagra.Utility.CustomButton mButton;
		/// <summary>
		/// Screen now on top of mRightPanel. CheckSelectedBackup reads it to find the selected
		/// plan.
		/// </summary>
		private System.Windows.Forms.UserControl mCurrentCtrl = null;
		private System.Windows.Forms.Label mBoldLabel;
		private System.Windows.Forms.Panel mLeftPanel;
		private System.Windows.Forms.PictureBox mRestorePictureBox;
		/// <summary>
		/// Hosts every child screen, each docked to fill and stacked by BringToFront. It also holds
		/// the button and label that ShowNoBackups reveals.
		/// </summary>
		private DevComponents.DotNetBar.PanelEx mRightPanel;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructors
		/// <summary>
		/// Default contstructor
		/// </summary>
		public ReactivateScreenCtrl(RuleTask ruleTask)
		{
			// The culture is set before InitializeComponent so that ApplyResources loads the
			// localized layout and text for the designer controls.
			Thread.CurrentThread.CurrentUICulture = ci;
			InitializeComponent();
            //INC102801 - must set prior to Load event in ReactivateScreenCtrl_Load
            mUIFlow = UIFlow.ReactivateManually;
            // CtrlKey is static, so each new instance overwrites it with the Name that
            // InitializeComponent assigned.
            CtrlKey = this.Name;
            // In the manual flow the Load handler passes this task to DetermineReactivateType,
            // which acts only on Reactivate and Vault.
            mRuleTask = ruleTask;
			DoBranding();
		}

        /// <summary>
        /// Used when the plan lists were already gathered elsewhere. It stores the four hashtables
        /// so that Load can show the inactive list at once, with no destination screen.
        /// </summary>
        public ReactivateScreenCtrl(RuleTask ruleTask, Hashtable backupList, Hashtable lastBackedUpList, Hashtable driveList, Hashtable instanceIDList)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            // INC102801 - must set prior to Load event in ReactivateScreenCtrl_Load
            mUIFlow = UIFlow.ReactivateThroughValidate;
            CtrlKey = this.Name;
            DoBranding();
            mRuleTask = ruleTask;
            mPlanInfo.BackupList = backupList;
            mPlanInfo.LastBackedUpList = lastBackedUpList;
            mPlanInfo.DriveList = driveList;
            mPlanInfo.InstanceIDList = instanceIDList;

        }

		#endregion

		#region Events

        private void ReactivateScreenCtrl_Load(object sender, EventArgs e)
        {
            // The wait cursor covers building the first screen, and it is reset at the end of the
            // handler.
            Cursor.Current = Cursors.WaitCursor;
            // INC102801 - reactivate was always being called manually, now called through the validate process
            if (mUIFlow == UIFlow.ReactivateThroughValidate)
            {
                // The lists came from the constructor, so the inactive list is the first page.
                // LastBackedUpList is what that screen receives as its backup list.
                ShowInactiveBackups(true, mPlanInfo.LastBackedUpList);
            }
            else
            {
                DetermineReactivateType(mRuleTask);
            }
            Cursor.Current = Cursors.Default;
        }

		#endregion

		#region Methods

        /// <summary>
        /// Applies the branded font to this control and caches the product name used in the version
        /// mismatch message.
        /// </summary>
        private void DoBranding()
        {
            Branding bi = Branding.Instance;
            bi.SetFont(this);
            mProductName = bi.GetName(Branding.NameType.Product);
        }

        private void ShowNoBackups()
        {
            DBG.INFO("ReactivateScreenCtrl::ShowNoBackups() - No backups found to reactivate, displaying message to user");
            // Reveals both the message label and the button; the button's click raises ExitClicked
            // through Exit.
            mBoldLabel.Visible = mButton.Visible = true;
        }

        /// <summary>
        /// Reactivate starts at the destination picker, and Vault searches external devices with an
        /// empty default path. Any other task leaves the panel showing nothing.
        /// </summary>
        private void DetermineReactivateType(RuleTask ruleTask)
        {
            switch (ruleTask)
            {
                case RuleTask.Reactivate:
                    GetInactivePlans();
                    break;
                case RuleTask.Vault:
                    CheckInstantBackupPlans(true, string.Empty);
                    break;
                default:
                    break;
            }
        }
        // We have already gone through choose USB, and no backup was found, so let the user
        // browse elsewhere
        private void CheckInstantBackupPlans(bool isFirstPage, string defaultPath)
        {
            // The helper returns the updated plan info, which replaces mPlanInfo. An empty
            // BackupList leads to the no-backups message instead of the list.
            mPlanInfo = BackupPlansHelper.GetAllExternalDevicesBackupsFromPath(defaultPath, mPlanInfo);
            if (mPlanInfo.BackupList.Count == 0)
            {
                ShowNoBackups();
            }
            else
            {
                // Setting Vault here makes StartRestore pick VaultRestore later.
                mRuleTask = RuleTask.Vault;
                ShowInactiveBackups(isFirstPage, mPlanInfo.LastBackedUpList);
            }
        }
		/// <summary>
		/// Let the user select the destination to search for inactive backups
		/// </summary>
        private void GetInactivePlans()
        {
            mRuleTask = RuleTask.Reactivate;
            ShowSelectDestination(true);
        }

		private void ShowSelectDestination(bool isFirstPage)
		{
            // A cached screen is redisplayed instead of rebuilt. An empty key skips the cache, so
            // a new screen is built each time.
            string ctrlKey = SelectDestinationCtrl.CtrlKey;
            if (!String.IsNullOrEmpty(ctrlKey) && mScreenList.Contains(ctrlKey))
            {
                DisplayScreen(ctrlKey);
                return;
            }
            // Made it through, show screen and add to list
            DBG.INFO("ReactivateScreenCtrl::ShowSelectDestination() - Showing SelectDestination screen");

            SelectDestinationCtrl screen = new SelectDestinationCtrl(isFirstPage);
            screen.Dock = DockStyle.Fill;
            // Next starts the search at the chosen destination, Back steps through the order list,
            // and Cancel raises ExitClicked.
            screen.NextClicked += new SelectDestinationCtrl.NextHandler(DoGetInactiveBackups);
            screen.BackClicked += new SelectDestinationCtrl.BackHandler(GoBack);
            screen.CancelClicked += new SelectDestinationCtrl.CancelHandler(Exit);
			
			mRightPanel.Controls.Add(screen);
            // Earlier screens stay in the panel underneath, which is what lets DisplayScreen bring
            // them back.
            screen.BringToFront();
	
			// The key is read again after the screen is built, because a constructor can set the
			// static key, as this class's own constructors do.
			ctrlKey = SelectDestinationCtrl.CtrlKey;
			SetCurrentScreen(ctrlKey, screen);
		}

		/// <summary>
		/// Get the inactive backups at the selected destination and show them
		/// </summary>
		/// <returns>false if error or cancel; true if success</returns>
		private bool DoGetInactiveBackups(RegisteredProvider selectedDestination, string selectedPath)
		{
			// Get rid of last job
			try
			{
				// The old inactive list is disposed so a new destination gets a freshly built
				// list. The prompt only leaves the order list and stays cached, and
				// ShowRestorePrompt updates its name later.
				RemoveScreen(ReactivateInactiveCtrl.CtrlKey, true);
                RemoveScreen(RestorePromptCtrl.CtrlKey);
				
				Cursor.Current = Cursors.WaitCursor;
                // The four hashtables go by ref so the helper can replace them. The returned job
                // info array is then kept on the plan info.
                JobInfo[] jobInfoList = BackupPlansHelper.GetInactiveBackups(selectedDestination, 
                    selectedPath, 
                    ref mPlanInfo.BackupList, 
                    ref mPlanInfo.LastBackedUpList, 
                    ref mPlanInfo.DriveList, 
                    ref mPlanInfo.InstanceIDList);
                // Kept as the restore screen keeps it: GetBackupInfo asks a password for the
                // plans listed as encrypted.
                mPlanInfo.BackupInfoList = jobInfoList;

                // Jobs with an empty BackupList show the store job form and return false, and jobs
                // with plans show the list. No jobs show the form for Reactivate or Vault,
                // otherwise the method returns true.
                if (jobInfoList != null && jobInfoList.Length > 0)
				{
                    if (mPlanInfo.BackupList.Count == 0)
                    {
                        // Shown modally, so the method waits for it to close before returning
                        // false.
                        SelectStoreJobForm form = new SelectStoreJobForm(null, mRuleTask);
                        form.ShowDialog();
                        return false;
                    }
					mRuleTask = RuleTask.Reactivate;
					// The destination screen came first, so the list is not the first page.
					ShowInactiveBackups(false, mPlanInfo.LastBackedUpList);
				}
				else
				{
                    if (mRuleTask == RuleTask.Reactivate || mRuleTask == RuleTask.Vault)
					{
                        SelectStoreJobForm form = new SelectStoreJobForm(null, mRuleTask);
						form.ShowDialog();
						return false;
					}
				}

				return true;
			}
			catch (VersionMismatchException)
			{
                // The message is formatted with the product name and the searched path.
                MessageBox.ShowMsg(this, 
					resourcesFormStrings.GetString("VersionMismatchExceptionWindowTitle.Text"), // Version Mismatch Title
					string.Format(resourcesFormStrings.GetString("VersionMismatchException.Text"), mProductName, selectedPath),
					MessageBox.MsgIcons.ERROR,
					MessageBox.MsgButtons.OK);
				return false;
			}
			catch (Exception x)
			{
                MessageBox.ShowMsg(this, resourcesFormStrings.GetString("Error.Text"), // Error Title
					string.Format(resourcesFormStrings.GetString("ErrorOccurred.Text"), x.Message),
					MessageBox.MsgIcons.WARNING,
					MessageBox.MsgButtons.OK);
				return false;
			}
			finally
			{
				// Runs on every path, including the early returns and both catches, so the wait
				// cursor never outlives the search.
				Cursor.Current = Cursors.Default;
			}
		}
                
        private void ShowInactiveBackups(bool isFirstPage, Hashtable backupList)
        {
            string ctrlKey = ReactivateInactiveCtrl.CtrlKey;
            // The cached list is reused; DoGetInactiveBackups disposes it first when a new
            // destination is searched.
            if (!String.IsNullOrEmpty(ctrlKey) && mScreenList.Contains(ctrlKey))
            {
                DisplayScreen(ctrlKey);
                return;
            }
            // Made it through, show screen and add to list
            DBG.INFO("ReactivateScreenCtrl::ShowInactiveBackups() - Showing ReactivateInactive screen");

            ReactivateInactiveCtrl screen = new ReactivateInactiveCtrl(isFirstPage, backupList);
            screen.Dock = DockStyle.Fill;
            screen.NextClicked += new ReactivateInactiveCtrl.NextHandler(CheckSelectedBackup);
            screen.BackClicked += new ReactivateInactiveCtrl.BackHandler(GoBack);
            screen.CancelClicked += new ReactivateInactiveCtrl.CancelHandler(Exit);

            mRightPanel.Controls.Add(screen);
            screen.BringToFront();

            ctrlKey = ReactivateInactiveCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, screen);
        }
        /// <summary>
        /// Check to see if this backup is encrypted so we don't ask for the
        /// destination password later
        /// </summary>
        private void CheckSelectedBackup()
        {
            // Next is handled only while the inactive list is the current screen.
            if (!(mCurrentCtrl is ReactivateInactiveCtrl))
            {
                return;
            }
            // Check to see if this backup is encrypted
            mSelectedBackup = string.Empty;
            // SelectedItem is the plan name, and an empty value means nothing was chosen.
            mSelectedBackup = ((ReactivateInactiveCtrl)mCurrentCtrl).SelectedItem;
            if (string.IsNullOrEmpty(mSelectedBackup))
            {
                DBG.WARNING("*** ReactivateScreenCtrl::CheckSelectedBackup() - No backup selected to reactivate, return");
                return;
            }
            // GetBackupInfo fills mRuleConfig and mStore and may ask for a password. On false the
            // user stays on the list.
            bool b = GetBackupInfo();
            if (!b)
            {
                DBG.WARNING("*** ReactivateScreenCtrl::CheckSelectedBackup() - Could not get backup info, return");
                return;
            }
            ShowRestorePrompt();
        }

        private void ShowRestorePrompt()
        {
            string ctrlKey = RestorePromptCtrl.CtrlKey;
            if (!String.IsNullOrEmpty(ctrlKey) && mScreenList.Contains(ctrlKey))
            {
                // The cached prompt gets the current name, since the user may pick another plan
                // after going back.
                RestorePromptCtrl prompt = (RestorePromptCtrl)mScreenList[ctrlKey];
                prompt.BackupName = mSelectedBackup;
                DisplayScreen(ctrlKey);
                return;
            }
            // Made it through, show screen and add to list
            DBG.INFO("ReactivateScreenCtrl::ShowRestorePrompt() - Showing RestorePrompt screen");
            DBG.INFO("ReactivateScreenCtrl::ShowRestorePrompt() - Selected backup to restore = " + mSelectedBackup);
            RestorePromptCtrl screen = new RestorePromptCtrl(mSelectedBackup);
            screen.Dock = DockStyle.Fill;
            // Done passes the user's choice, restore first or not, into CheckRestoreReactivate.
            screen.DoneClicked += new RestorePromptCtrl.DoneHandler(CheckRestoreReactivate);
            screen.BackClicked += new RestorePromptCtrl.BackHandler(GoBack);

            mRightPanel.Controls.Add(screen);
            screen.BringToFront();

            ctrlKey = RestorePromptCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, screen);
        }

        /// <summary>
        /// Check the user's decision to restore or reactivate now
        /// </summary>
        /// <param name="restore">user's intent</param>
        private void CheckRestoreReactivate(bool restore)
        {
            DBG.INFO("ReactivateScreenCtrl::CheckRestoreReactivate() - User wants to restore before reactivate = " + 
                restore.ToString());
            if (restore)
            {
                StartRestore();
                return;
            }
            // Reactivate only
            DoReactivateAndExit();
        }

        private void StartRestore()
        {
            // Ignores a second call while the guard is set.
            if (bRestoreInProgress)
                return;
            // Build the restore info struct
            // Need to set flags here - cannot assume that they are set
            RuleTask task = RuleTask.Restore;

            // The task defaults to Restore and becomes VaultRestore for vault plans. Both the
            // local value and the config entry are set, because each is passed to RestoreInfo
            // separately.
            mRuleConfig["task"] = RuleTask.Restore;
            if (mRuleTask == RuleTask.Vault)
            {
                task = RuleTask.VaultRestore;
                mRuleConfig["task"] = RuleTask.VaultRestore;
            }
            
            RestoreInfo restoreInfo = new RestoreInfo(this, mRuleConfig, mBackupDestPath, string.Empty, true, null, 
                task, null, mStore);

            Cursor.Current = Cursors.WaitCursor;

            bRestoreInProgress = true;
            // StartRestore returns the updated info, which is checked for abort or cancel.
            restoreInfo = RestoreLogic.StartRestore(restoreInfo);
            // An aborted or cancelled restore clears the guard and returns without changing the
            // screen, so the user stays on the prompt and can try again.
            if (restoreInfo.AbortProc || restoreInfo.ProgressWnd.CancelSelected)
            {
                bRestoreInProgress = false;
                DBG.WARNING("*** ReactivateScreenCtrl::StartRestore() - User cancelled restore");
                return;
            }
            
            Cursor.Current = Cursors.Default;
            mRestoreCount = restoreInfo.RestoreCount;
            
            // The results' task is set to Backup before they reach the result screen.
            restoreInfo.RestoreResults["task"] = RuleTask.Backup;
            ShowRestoreResult(restoreInfo.RestoreResults);            
        }

        private void ShowRestoreResult(Hashtable ht)
        {
            string ctrlKey = RestoreResultCtrl.CtrlKey;
            if (!String.IsNullOrEmpty(ctrlKey) && mScreenList.Contains(ctrlKey))
            {
                DisplayScreen(ctrlKey);
                return;
            }
            // Made it through, show screen and add to list
            DBG.INFO("ReactivateScreenCtrl::ShowRestoreResult() - Showing RestoreResult screen");

            RestoreResultCtrl restoreResult = new RestoreResultCtrl(ht);
            restoreResult.Dock = DockStyle.Fill;
            // Leaving the result screen reactivates and exits, so in this path reactivation always
            // follows a completed restore.
            restoreResult.ExitClicked += new RestoreResultCtrl.ExitHandler(DoReactivateAndExit);

            mRightPanel.Controls.Add(restoreResult);
            restoreResult.BringToFront();

            ctrlKey = RestoreResultCtrl.CtrlKey;
            SetCurrentScreen(ctrlKey, restoreResult);
        }

        /// <summary>
        /// DoReactivate catches its own errors and shows them, so ExitClicked is raised even when
        /// reactivation fails.
        /// </summary>
        private void DoReactivateAndExit()
        {
            DoReactivate();
            Exit();
        }

        /// <summary>
        /// Do the reactivate
        /// </summary>
        private void DoReactivate()
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            try
            {
                // Written just before reactivating, so a Restore or VaultRestore value left by
                // StartRestore is replaced with this screen's task.
                mRuleConfig["task"] = mRuleTask;
                ReactivateInfo reActivateInfo = new ReactivateInfo(this, mRuleConfig, mSelectedBackup, mStore);
                // Backups added during reactivation are forwarded to DoAddBackup subscribers
                // through AddBackup.
                reActivateInfo.DoAddBackup += new ReactivateInfo.AddBackupHandler(AddBackup);
                ReactivateLogic.Reactivate(reActivateInfo);
            }
            catch (Exception e)
            {
                DBG.ERROR("*** ReactivateScreenCtrl::DoReactivate() - " + e.ToString());
                MessageBox.ShowMsg(this,
                    resourcesFormStrings.GetString("ReactivationError.Text"), // Restore Error 
                    resourcesFormStrings.GetString("ReactivationErrorMsg.Text"),
                    MessageBox.MsgIcons.WARNING,
                    MessageBox.MsgButtons.OK);
            }
        }

        private void AddBackup(Hashtable ruleConfig, ProcessingRules rules, string backupName)
        {
            // With no subscribers the event is not raised.
            if (DoAddBackup != null)
                DoAddBackup(ruleConfig, rules, backupName);
        }

        private bool GetBackupInfo()
        {
            DBG.INFO("ReactivateScreenCtrl::GetBackupInfo() - Selected backup to reactivate = " + mSelectedBackup);
            string backupName = mSelectedBackup;

            // Resolves the destination by plan name; a null result stops the selection.
            BackupDestinationInfo destInfo = BackupPlansHelper.GetDestinationInfo(mPlanInfo, backupName);

            if (destInfo == null)
            {
                DBG.WARNING("*** ReactivateScreenCtrl::GetBackupInfo() - Could not get destination info, return");
                return false;
            }

            string providerID = destInfo.ProviderID;
            mRuleConfig["provider_type"] = providerID;

            // The instance list must hold the selected name, because a Hashtable returns null for
            // a missing key and ToString on null throws.
            string backupInstanceID = mPlanInfo.InstanceIDList[mSelectedBackup].ToString().ToUpper();
            mRuleConfig["provider_instance_id"] = backupInstanceID;

            mBackupDestPath = destInfo.BackupDestPath;
            mRuleConfig["dest"] = mBackupDestPath;

            string backupPlanName = destInfo.BackupPlanName;
            mRuleConfig["provider_instance_name"] = backupPlanName;
            FTPConfigurations FTPConfig = (FTPConfigurations)mRuleConfig["FTPConfig"];
            // Opens the store from the FTP settings in the rule config, the provider, the path,
            // the plan name and the upper-cased instance ID.
            this.mStore = RestoreLogic.GetFileStore(FTPConfig,providerID, mBackupDestPath, backupPlanName, backupInstanceID);

            // INC103202 Destination Password does not apply to recovery; no password should be asked for key recovery.
            bool bEncrypted = false;
            // Secure defaults to false and takes the flag of the first JobInfo whose Name equals
            // the plan name. A null BackupInfoList leaves it false.
            mRuleConfig["secure"] = Boolean.FalseString;
            if (mPlanInfo.BackupInfoList != null)
            {
                foreach (JobInfo ji in mPlanInfo.BackupInfoList)
                {
                    if (ji.Name == backupPlanName)
                    {
                        bEncrypted = ji.IsEncrypted;
                        mRuleConfig["secure"] = bEncrypted.ToString();
                        break;
                    }
                }
            }

            if (bEncrypted)
            {
                // PromptPassword takes a RestoreInfo, and only its Store is set here.
                RestoreInfo dummyRestoreInfo = new RestoreInfo();
                dummyRestoreInfo.Store = this.mStore;

                string password = RestoreLogic.PromptPassword(dummyRestoreInfo);
                // An empty or cancelled password returns false, so CheckSelectedBackup does not
                // move on to the prompt.
                if (string.IsNullOrEmpty(password))
                {
                    return false;
                }
                mRuleConfig["Password"] = password;
            }

            return true;
        }

        // re-displays a screen w/ip the container
        private UserControl DisplayScreen(string ctrlKey)
        {
            // The key must be cached in mScreenList; the screen is raised and made current.
            UserControl screen = (UserControl)mScreenList[ctrlKey];
            screen.BringToFront();
            mCurrentCtrl = screen;

            // This also puts the key back into the order list if RemoveScreen had taken it out.
            SetCurrentScreen(ctrlKey, screen);

            return screen;
        }

        /// <summary>
        /// Registers the screen once. Later calls with the same key only change mCurrentCtrl, so
        /// the order list keeps each key's first position.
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
        /// Remove last screen from order list
        /// </summary>
        /// <param name="ctrlKey">key of screen to remove</param>
        private void RemoveScreen(string ctrlKey)
        {
            // Drops the key from the order list but keeps the screen cached for reuse.
            RemoveScreen(ctrlKey, false);
        }
        /// <summary>
        /// Remove last screen from order list
        /// </summary>
        /// <param name="ctrlKey">key of screen to remove</param>
        private void RemoveScreen(string ctrlKey, bool closeCtrl)
        {
            // An empty key removes nothing.
            if (String.IsNullOrEmpty(ctrlKey))
                return;

            if (mScreenOrderList.Contains(ctrlKey))
            {
                mScreenOrderList.Remove(ctrlKey);
            }
            if (closeCtrl)
            {
                // The loop breaks right after Remove, because changing a Hashtable while
                // enumerating it invalidates the enumerator.
                foreach (string key in mScreenList.Keys)
                {
                    if (key == ctrlKey)
                    {
                        UserControl ctrl = (UserControl)mScreenList[key];
                        // Disposing a control also detaches it from its parent, so it leaves
                        // mRightPanel.
                        ctrl.Dispose();
                        mScreenList.Remove(key);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Steps back one entry. For example, with order [SelectDestination, ReactivateInactive,
        /// RestorePrompt], GoBack on the prompt finds index 2 and shows the entry at index 1. A
        /// missing key or index 0 redisplays the same screen, and nothing is removed from the order
        /// list.
        /// </summary>
        private void GoBack(string ctrlKey)
        {
            if (mScreenOrderList.Count > 1)
            {
                //remove this ctrl and go back to the last one
                string stepBackKey = ctrlKey;
                int index = mScreenOrderList.IndexOf(ctrlKey);
                
                if (index > -1 && index > 0)
                {
                    stepBackKey = mScreenOrderList[index - 1].ToString();
                }
                DisplayScreen(stepBackKey);
            }
        }

		private void mButton_Click(object sender, System.EventArgs e)
		{
			DBG.INFO("ReactivateScreenCtrl::mButton_Click() - Exit button clicked");
			Exit();
		}

		private void Exit()
        {
            // With no subscribers, exiting does nothing.
            if (ExitClicked != null)
            {
                DBG.INFO("ReactivateScreenCtrl::Exit() - Exiting Reactivate");
                ExitClicked();
            }
        }

		#endregion

		#region Control Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the tooltip. Child screens still in mRightPanel are disposed with
			// the control tree by base.Dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReactivateScreenCtrl));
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
			this.mRestorePictureBox.BackgroundImage = global::Gartelix.Client.UI.FormStrings.restore_graphic;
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
			this.mRightPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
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
			// ReactivateScreenCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.mRightPanel);
			this.Controls.Add(this.mLeftPanel);
			this.DoubleBuffered = true;
			this.Name = "ReactivateScreenCtrl";
			this.Load += new System.EventHandler(this.ReactivateScreenCtrl_Load);
			this.mLeftPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mRestorePictureBox)).EndInit();
			this.mRightPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Shared by every instance and overwritten with the control's Name in each constructor.
        /// </summary>
        public static string CtrlKey = string.Empty;
	}
}
