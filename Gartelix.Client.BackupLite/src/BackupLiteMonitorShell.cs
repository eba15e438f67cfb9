/*
 * Hidden tray window that connects to the backup engine, opens the main SwanForm window on request
 * and runs a file-type scan that previews what the single backup plan covers. The Load handler
 * runs a fixed chain of registration, settings, tray, controller and drive-detection steps while
 * feeding progress to an optional splash window. It then starts a thread that waits for the main
 * form, counts down and launches the scan. Scan folders come from the rules being edited in
 * mCreateBackupController or, failing that, from the plan's saved rules. Results reach the window
 * through delegate fields that ShowMainWindow binds, and creating, configuring and removing a plan
 * each end in a rescan.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Globalization;

using Gartelix.Client.UI;
using Gartelix.Client.UI.RegistrationInfo;
using Gartelix.Client.UI.Alerts;
using Gartelix.Client.UI.Account;
using Gartelix.Client.UI.Configuration;
using Gartelix.Client.UI.About;
using Gartelix.Client.UI.Feedback;
using Gartelix.Client.UI.EvalForm;
using Gartelix.Client.UI.Space;
using Gartelix.Client.BackupLite;
using Gartelix.Client.BackupLite.SwanCustomForms;

using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.DataAccess.DataSets;
using Tanagra.DataClad.Utility;
using Tanagra.Interop;
using Tanagra.Utility;

namespace Gartelix.Client.BackupLite
{
    /// <summary>
    /// Under code access security, any caller that links to this class and any class deriving from
    /// it must hold the FullTrust permission set; the demand is checked when the link is made and
    /// when a subclass is loaded, not on each call.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class BackupLiteMonitorShell : MonitorShellBase
    {
        #region Event handlers
        /// <summary>
        /// Each public event stores its handlers in the matching private field declared further
        /// down. The Synchronized accessors lock on this instance, so subscriptions made from
        /// different threads at once are not lost. ShowMainWindow assigns these fields directly
        /// when it builds the window, which replaces whatever was added through the events.
        /// </summary>
        public event DelegateBackupFileTransferStatus DelegateBackupFileTransferChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateBackupFileTransfer += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateBackupFileTransfer -= value; }
        }

        /// <summary>
        /// delegateUpdateUIStatus receives a UIState from the destination, processing, create,
        /// remove and window-opening paths; every caller tests it for null first, so no state is
        /// shown until a window or subscriber is bound.
        /// </summary>
        public event DelegateUpdateUIStatus DelegateUpdateHandleUIControlStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateUpdateUIStatus += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateUpdateUIStatus -= value; }
        }

        /// <summary>
        /// Raised at the end of UpdateSourceDrivesNotReady(DeviceEventArgs) with
        /// mSourceDrivesNotReady, after each drive arrival or removal event has updated that list.
        /// </summary>
        public event DelegateUpdateSourceNotAvailableStatus DelegateUpdateSourceNotAvailable
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateUpdateSourceNotAvailableStatus += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateUpdateSourceNotAvailableStatus -= value; }
        }

        /// <summary>
        /// Receives each countdown value from StartCounterBeforeScanning, for example 10, 9 and so
        /// on down to 0 when the thread is started with 10.
        /// </summary>
        public event DelegateCountersStatus DelegateUpdateCounter
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateCountersStatus += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateCountersStatus -= value; }
        }

        /// <summary>
        /// Raised once per countdown thread, after the main form has loaded and just before any
        /// countdown.
        /// </summary>
        public event DelegateUpdateUIStatusBeforeScanning DelegateUpdateUIBeforeScanning
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateUpdateUIStatusBeforeScanning += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateUpdateUIStatusBeforeScanning -= value; }
        }

        /// <summary>
        /// Receives the per-type tally and the scanner's table when a scan finishes, and again from
        /// UpdateUIChartAndBarControls when a window opens after a completed scan.
        /// </summary>
        public event DelegateUpdateUIStatusAfterScanning DelegateUpdateUIAfterScanning
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateUpdateUIStatusAfterScanning += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateUpdateUIStatusAfterScanning -= value; }
        }

        /// <summary>
        /// Receives one call per file type, five per scanner update, while a scan is running;
        /// UpdateUIChartAndBarControls replays the last table through it for a window opened
        /// mid-scan.
        /// </summary>
        public event DelegateUpdateUIStatusWhileScanningFileTypes DelegateUpdateUIWhileScanningFileTypes
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { delegateUpdateUIStatusWhileScanningFileTypes += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { delegateUpdateUIStatusWhileScanningFileTypes -= value; }
        }
        #endregion

        #region Members
        /// <summary>
        /// Null whenever the main window is closed: ShowMainWindow creates it, mSwanForm_Closed
        /// clears it, and most UI-facing methods test it before use.
        /// </summary>
        private SwanForm mGartelixMain;
        /// <summary>
        /// Thread that runs StartScanning; created by StartCounterBeforeScanning and cleared by
        /// StopScanning, after an abort if it is still alive.
        /// </summary>
        private System.Threading.Thread mScanThread;
        /// <summary>
        /// Scanner for the current scan. StartScanning stops and discards the previous one and
        /// builds a new one each time, so event handlers are attached per instance.
        /// </summary>
        private ScanningManager mScanningManager;
        private ScanningManager mScanningManagerForNewBackup;
        private System.Threading.Thread mCreateBackupThread;
        /// <summary>
        /// Drive list shown by the window. Only DetectDrives assigns it, replacing it wholesale,
        /// while device arrival and removal events add or remove items in place; it stays null
        /// until DetectDrives first runs.
        /// </summary>
        private DriveItemManager mDriveItemManager;
        /// <summary>
        /// Built on the first ShowEvalForm call and reused afterwards, so its texts reflect the
        /// trial state at that first call.
        /// </summary>
        private EvalCtrl mEvalCtrl;
        /// <summary>
        /// Latch set by RefreshRegistrationStatus once IsRegistered reports true; nothing in this
        /// class clears it, so the registered menu layout stays for the rest of the session.
        /// </summary>
        private bool mBackupRegistered;
        /// <summary>
        /// Holds the rules, revision and encryption choices for the plan being created or edited.
        /// It is set to null when a plan is removed and created again by InitializeBackupSettings,
        /// StartScanning, DoCreateBackup or the advanced settings path.
        /// </summary>
        private CreateBackupController mCreateBackupController;
        private AdvancedConfigurationCtrlLite mAdvancedConfigurationCtrl;
        private AdvancedConfigurationController mAdvancedConfigurationController;
        /// <summary>
        /// Rules the user confirmed in the advanced settings while no plan existed;
        /// InitializeBackupSettings and DisplayAdvancedBackupConfiguration put them back after
        /// ResetInformation so a reset keeps the user's choice.
        /// </summary>
        private ProcessingRules mUserSelectedRules;
        private AboutControl mAboutControl;
        private RegistrationInfoCtrl mAcctInfoControl;
        private FeedbackControl mFeedbackControl;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Looks up strings from the FormStrings resources embedded in this assembly; lookups
        /// follow the thread's CurrentUICulture, which is why many methods set it to ci before
        /// reading strings.
        /// </summary>
        private ResourceManager resourcesFormStringsBackupLite = new ResourceManager("Gartelix.Client.BackupLite.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Lower-case roots of source drives that are not ready, such as e:\. Entries are added
        /// when a scan or a removal finds an unready drive, removed when that drive arrives, and
        /// the list is cleared when the plan is removed; a scan only counts as complete while it is
        /// empty.
        /// </summary>
        private ArrayList mSourceDrivesNotReady = new ArrayList();
        #endregion

        #region Event delegates declaration
        private DelegateBackupFileTransferStatus delegateBackupFileTransfer;
        private DelegateUpdateUIStatus delegateUpdateUIStatus;
        private DelegateUpdateSourceNotAvailableStatus delegateUpdateSourceNotAvailableStatus;
        private DelegateCountersStatus delegateCountersStatus;
        private DelegateUpdateUIStatusBeforeScanning delegateUpdateUIStatusBeforeScanning;
        private DelegateUpdateUIStatusAfterScanning delegateUpdateUIStatusAfterScanning;
        private DelegateUpdateUIStatusWhileScanningFileTypes delegateUpdateUIStatusWhileScanningFileTypes;
        #endregion

        #region Strings
        private String _abstractProperty;
        #endregion
        
        /// <summary>
        /// Backing field _abstractProperty is read and written only through this property in this
        /// class.
        /// </summary>
        public override String AbstractProperty
        {
            get { return _abstractProperty; }
            set { _abstractProperty = value; }
        }

        #region Constructor
        /// <summary>
        /// The culture is set first so that InitializeComponent's ApplyResources calls, which use
        /// the current UI culture, load the branded language. The no_ui argument is read once here
        /// into mNoUIFlag, while the Load handler re-reads it from mCmd for each splash update.
        /// </summary>
        public BackupLiteMonitorShell(String[] args)
        {
            // The false argument tells CultureInfo to ignore the user's regional overrides, giving
            // the stock settings for the branded language.
            ci = new CultureInfo(Branding.Instance.Language, false);
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            DoBranding();
            ArgumentsParser cmd = new ArgumentsParser(args);
            mCmd = cmd;
            mNoUIFlag = Convert.ToBoolean(cmd["no_ui"]);
            SetMonitorShellWindow();
        }
        #endregion
        
        #region BackupMonitorShell_Load

        /// <summary>
        /// Startup runs on the UI thread in a fixed order: settings are loaded before the tray icon
        /// and menus, AttachToController assigns mEngineController before SetExistingBackupPlans
        /// counts plans, and drives are detected before auto-registration and the first window.
        /// Each splash call is skipped when no handler is attached or no_ui is set.
        /// </summary>
        private void BackupLiteMonitorShell_Load(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            // The form is minimized, borderless and kept off the taskbar; hiding it leaves the
            // tray icon as the only visible part of the shell.
            this.Hide();

            // display splash's window first...
            if (ShowSplashForm != null && !Convert.ToBoolean(mCmd["no_ui"]))
                ShowSplashForm();

            // Blocks this UI thread for one second after the splash is requested; no messages for
            // this window are processed during the pause.
            Thread.Sleep(1000);


            // Progress is reported as done out of 9. Traced: the reports send 1, then 3, 4, 5, 6,
            // 7 and 8, since the count reaches 2 silently after the settings message; the drive
            // step raises it to 9 only when no plan exists, and the final report always sends 9 of
            // 9.
            int percentageComplete = 9;
            int splashPercentageDone = 0;

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Beginning initialization");
            SetRegistry();

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Checking registration");
            // The trial-registration check runs only when CheckRegistration fails.
            if (!CheckRegistration())
            {                
                CheckTrialRegistrationSent();
            }           

            splashPercentageDone = splashPercentageDone + 1;
            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            DBG.INFO("Check TimeBomb");
            CheckTimeBomb();

            // update the splash window: loading settings message may stay there for a while...
            if (OnSetStatusToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetStatusToSplashWindow(FormStrings.LoadingBackupSettings_Text, splashPercentageDone, percentageComplete);

            splashPercentageDone = splashPercentageDone + 1;

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Loading Settings");
            // LoadSettings is overridden below to also load ProcessingRulesManager, so the rule
            // file is in memory before the controller is attached and before any scan starts.
            LoadSettings();

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Loading Settings From Server");
            LoadSettingsFromServer();

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Initializing Main Menu Settings Options");
            InitializeSettingsOptions();

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Initializing System Tray icon");
            InitializeSysTrayIcon();

            splashPercentageDone = splashPercentageDone + 1;
            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            InitializeRemoting();
            SetUpMessageDelegates();

            splashPercentageDone = splashPercentageDone + 1;
            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Attach to controller");
            // AttachToController catches and logs its own exceptions, so a failure here does not
            // stop the remaining steps.
            AttachToController();

            DBG.INFO("Registering Status Updater");
            RegisterStatusUpdater();

            splashPercentageDone = splashPercentageDone + 1;
            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            DBG.INFO("BackupLiteMonitorShell::BackupLiteMonitorShell_Load() - Updating Status");
            UpdateStatus();

            DBG.INFO("Register Quit Message");
            RegisterQuitMessage();

            splashPercentageDone = splashPercentageDone + 1;

            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            DBG.INFO("BackupLiteMonitorsShell::BackupLiteMonitorShell_Load() - Loading Gartelix Server Utilities");
            StartLoadGartelixServerUtilitiesThread();

            // Must follow AttachToController, since it counts the controllers that
            // mEngineController enumerates.
            SetExistingBackupPlans();

            splashPercentageDone = splashPercentageDone + 1;
            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);
            
            NotifyIfExpired();
            
            DoAlertsAtStartup();

            this.Hide();

            DBG.INFO("Installing System Hooks");
            InstallSystemHooks();

            StartPlanInformationUpdateManager();
            splashPercentageDone = splashPercentageDone + 1;

            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(splashPercentageDone, percentageComplete);

            Shell32.FlushMemory();

            // Drives are detected here only when no plan was attached. With a plan,
            // mDriveItemManager stays null until a removal calls DetectDrives, and device events
            // take the destination-check path instead.
            if (mMessageSinkController == null)
            {
                if (OnSetStatusToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                    OnSetStatusToSplashWindow(FormStrings.DetectingExternalStorage_Text, splashPercentageDone, percentageComplete);
                splashPercentageDone = splashPercentageDone + 1;

                DetectDrives();

            }

            if (!IsRegistered())
            {
                if (String.IsNullOrEmpty(mProductKey))
                    RegisterExternalDevice(false, true);
                else
                    DBG.INFO("Don't need to auto register, already have a product key...");                
            }

            if (OnSetPercentageToSplashWindow != null && !Convert.ToBoolean(mCmd["no_ui"]))
                OnSetPercentageToSplashWindow(percentageComplete, percentageComplete);

            if (CloseSplashForm != null && !Convert.ToBoolean(mCmd["no_ui"]))
                CloseSplashForm();

            // In no-UI mode the window is not built here, so mMainFormLoaded stays false and the
            // countdown thread below keeps polling until ShowMainWindow first runs.
            if (!mNoUIFlag)
            {
                ShowMainWindow();
            }

            //Scanning progress thread, counts down from 10 before scanning.
            ParameterizedThreadStart start = new ParameterizedThreadStart(StartCounterBeforeScanning);
            // The countdown runs on its own thread so this handler can return; the argument 10
            // becomes the first countdown value.
            mBeginScanningCountThread = new Thread(start);
            mBeginScanningCountThread.Name = "StartCounterBeforeScanning";
            mBeginScanningCountThread.Start(10);
            MonitorExternalDevice();

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets bNoExistingBackupPlans from the engine's current controller count: 0 gives true,
        /// any other count false.
        /// </summary>
        private void SetExistingBackupPlans()
        {
            int backupCount = mEngineController.EnumMessageSinkControllers().Length;
            if (backupCount == 0)
                bNoExistingBackupPlans = true;
            else
                bNoExistingBackupPlans = false;
        }

        /// <summary>
        /// Extends the base load with the processing rules, which StartScanning,
        /// DoRemoveProviderInstance and the advanced settings read through
        /// ProcessingRulesManager.Instance.
        /// </summary>
        protected override void LoadSettings()
        {
            base.LoadSettings();
            LoadProcessingRulesManager();
        }

        private void LoadProcessingRulesManager()
        {
            // PathToRules is set before Instance.LoadRules so the load reads BackupRules.xml from
            // the application data folder; DoRemoveProviderInstance saves back to the same path.
            ProcessingRulesManager.PathToRules = ConfigManager.Instance.AppDataPath("BackupRules.xml");
            ProcessingRulesManager.Instance.LoadRules();
        }



        #region Engine Controller Event Handlers & Related Functions

        /// <summary>
        /// Starts the service named in the app settings, takes the engine controller from the shell
        /// facade, subscribes to sink additions and deletions, then registers every controller that
        /// already exists. Any exception is logged and ends the attach step at that point, leaving
        /// its later steps undone.
        /// </summary>
        protected override void AttachToController()
        {
            try
            {
                mBMUService = new BMUService(System.Configuration.ConfigurationManager.AppSettings.Get("Gartelix.Server.ServiceInternalName"));
                mBMUService.DoOnStart();

                mEngineController = BackupLiteShell.Instance.Facade.GetEngineController();
                mEngineController.OnMessageSinkAdded += new Tanagra.DataClad.MessageSinksChangedHandler(BackupLiteMonitorShell_OnMessageSinkAdded);
                mEngineController.OnMessageSinkDeleted += new Tanagra.DataClad.MessageSinksChangedHandler(BackupLiteMonitorShell_OnMessageSinkDeleted);

                IMessageSinkController[] args;
                args = mEngineController.EnumMessageSinkControllers();
                foreach (IMessageSinkController arg in args)
                {
                    AddMessageSinkController(arg);
                }

                return;
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::AttachToController() - " + ex.ToString());
            }

        }

        /// <summary>
        /// Resolves the new sink by its id and registers it the same way as the sinks found at
        /// attach time.
        /// </summary>
        void BackupLiteMonitorShell_OnMessageSinkAdded(object sender, Tanagra.DataClad.MessageSinksChangedEventArgs args)
        {
            IMessageSinkController msc = mEngineController.GetMessageSinkControllerById(args.MessageSinkId);
            AddMessageSinkController(msc);

        }

        /// <summary>
        /// mTotalBackupCount drops by one per deletion; reaching 0 sets bNoExistingBackupPlans, and
        /// UpdateMenuOptions then hides the tray items that need a plan.
        /// </summary>
        void BackupLiteMonitorShell_OnMessageSinkDeleted(object sender, Tanagra.DataClad.MessageSinksChangedEventArgs args)
        {
            mTotalBackupCount--;
            if (mTotalBackupCount == 0)
                bNoExistingBackupPlans = true;
            else
                bNoExistingBackupPlans = false;

            UpdateMenuOptions();
        }

        #endregion

        #region Remove Backup & Related Functions

        /// <summary>
        /// Asks for confirmation, with a double line break passed as argument {0} of the localized
        /// text, and on Yes removes the plan. With the window open, drives are detected again and
        /// the form is reset to that new list, since DetectDrives replaces mDriveItemManager.
        /// </summary>
        private void DoProcessRemoveBackup()
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            if (mMessageSinkController != null)
            {
                DialogResult myResult = MsgBox.ShowMsg(mGartelixMain, resourcesFormStringsBackupLite.GetString("MessageBoxRemoveBackupCaption.Text"),
                    String.Format(resourcesFormStringsBackupLite.GetString("MessageBoxRemoveBackup.Text"), (object)("\n\n")),
                    MsgBox.MsgIcons.Exclamation, MsgBox.MsgButtons.Yes, MsgBox.MsgButtons.No);
                if (myResult == DialogResult.Yes)
                {
                    DoRemoveProviderInstance();

                    if (mGartelixMain != null)
                    {
                        DetectDrives();
                        mGartelixMain.ResetForm(mDriveItemManager);
                    }
                }

            }
        }

        // Requirement 5 #2: Deleting Backup.
        private void DoRemoveProviderInstance()
        {
            // Removal order: pause a running backup, delete the plan's rules and save the rule
            // file, delete its settings file, ask the engine to delete the sink, then reset local
            // state and rescan. DoCreateBackup also calls this to roll back a failed creation, and
            // every exception is logged only.
            try
            {
                Thread.CurrentThread.CurrentUICulture = ci;
                Cursor.Current = Cursors.WaitCursor;

                StatusCode engineStatus = mEngineController.GetStatus();

                if (mMessageSinkController != null)
                {
                    StatusCode backupStatus = mMessageSinkController.GetStatus();

                    DBG.INFO("BackupLiteMonitorShell::DoRemoveProviderInstance() - Status = " + backupStatus.ToString());

                    // StatusCode is a flag set, so this tests whether the backing_up bit is among
                    // the bits set, whatever other bits are present.
                    if ((StatusCode.backing_up & backupStatus) == StatusCode.backing_up)
                    {
                        DBG.INFO("BackupLiteMonitorShell::DoRemoveProviderInstance() - Backup in progress, stopping backup now");
                        // The running backup is paused before its rules and settings file are
                        // deleted.
                        mMessageSinkController.Pause(-1, true);
                    }

                    Tanagra.Utility.InstanceManager im = InstanceManager.Instance;
                    String path = mMessageSinkController.GetMessageSinkId().ToString();
                    String section = "Instance";
                    String key = "ID";
                    String id;
                    Guid defaultValue = new Guid();
                    // The plan's instance id is read from its own settings under Instance/ID; it
                    // keys the rules to delete.
                    id = im.GetSettingStr(path, section, key, defaultValue.ToString());
                    String dest = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMessageSinkController.GetMessageSinkId().ToString(), "ProviderSettings", "dest", String.Empty);
                    // Failures while deleting rules, saving the rule file or deleting the settings
                    // file are logged and skipped, so the engine sink is still deleted below.
                    try
                    {
                        ProcessingRulesManager.Instance.DeleteRulesByInstanceId(id);
                        // Saved, so that after a restart the plan's folder counts as inactive.
                        ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));
                        File.Delete(mMessageSinkController.PathToSettings());
                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR("### BackupLiteMonitorShell::DoRemoveProviderInstance() - Error deleting rules for " + id + " - " + ex.ToString());
                    }
                    // The sink is deleted by id only after its files have been handled.
                    mEngineController.DeleteMessageSink(mMessageSinkController.GetMessageSinkId());
                    // The unready drives belonged to the removed plan's sources, so the list
                    // starts empty for the next plan.
                    mSourceDrivesNotReady.Clear();
                }

                // With the window open, the calling thread blocks, checking once a second, until
                // the engine lists no controllers, so the reset below never sees the deleted sink.
                // It waits for a count of 0, which matches the one-plan model kept by
                // CreateBackup.
                if (mGartelixMain != null && delegateUpdateUIStatus != null)
                {
                    while (true)
                    {
                        if (mEngineController != null && mEngineController.EnumMessageSinkControllers().Length == 0)
                            break;
                        else
                            Thread.Sleep(1000);  //deleting backup... message sink infor have been removed from database. Just hasn't been flushed out from memory yet.
                    }

                    // With the sink gone, creation state is rebuilt: a null
                    // mCreateBackupController makes InitializeBackupSettings create a new one, the
                    // window shows the no-plan state, and Rescan previews the fresh controller's
                    // rules.
                    mMessageSinkController = null;
                    mCreateBackupController = null;
                    mUserSelectedRules = null;
                    InitializeBackupSettings();
                    delegateUpdateUIStatus(UIState.NoBackupPlanExists);
                    Rescan();
                }


                //Re-Activate all active accounts
                DoResumeAllBackups();
                // DoResumeAllBackups just above and this menu refresh run whether or not a plan
                // was removed, including after a failed creation.
                UpdateMenuOptions();
                Cursor.Current = Cursors.Default;


            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::DoRemoveProviderInstance() - " + ex.ToString());
            }       
        }

        #endregion
       
        #region Controller Event Handlers

        /// <summary>
        /// Overrides the base handler with an empty body, so sink errors trigger nothing in this
        /// class.
        /// </summary>
        protected override void msc_OnError(EventArgs msg)
        {
        }

        /// <summary>
        /// bDestWasAvail is true after a not-available report was shown, so each state is acted on
        /// only at a transition. Traced: while false, Available reports are ignored; the first
        /// NotAvailable shows the lost-destination state and sets it true; repeats are ignored; the
        /// next Available maps the sink status and resets it to false.
        /// </summary>
        protected override void msc_OnNotifyDestinationStatus(Object sender, NotifyDestinationStatusEventArgs args)
        {
            if (delegateUpdateUIStatus == null)
                return;

            switch (args.Status)
            {
                case NotifyDestinationStatusEventArgs.State.Available:
                    //Don't do anything if we haven't lost connection with the destination
                    if (!bDestWasAvail)
                        break;
                    // The switch matches whole status values, so a combined value such as paused
                    // together with error falls to the default case.
                    switch (mMessageSinkController.GetStatus())
                    {
                        case StatusCode.paused:
                            delegateUpdateUIStatus(UIState.BackupPausedDestinationAvailable);
                            break;
                        case StatusCode.idle:
                            delegateUpdateUIStatus(UIState.BackupComplete);
                            break;
                        default:
                            //default behaviour is for the Monitor to call destination available icon
                            //which tells the user that the backup is not running because the 
                            //destination is available and the monitor is just being conservative.
                            delegateUpdateUIStatus(UIState.BackingUpWithDestinationAvailableAndNotLost);
                            break;
                    }
                    bDestWasAvail = false;
                    break;
                case NotifyDestinationStatusEventArgs.State.NotAvailable:
                    //Don't do anything if we have already lost connection with the destination
                    if (bDestWasAvail)
                        break;
                    delegateUpdateUIStatus(UIState.BackingUpWithDestinationNotAvailable);
                    bDestWasAvail = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a file_in_use result at the start of processing is surfaced, as the error state.
        /// </summary>
        protected override void MessageSinkController_OnProcessingBegin(Object sender, ProcessingEventArgs args)
        {
            if (args.Result == ResultCodes.ResultCode.file_in_use && delegateUpdateUIStatus != null)
                delegateUpdateUIStatus(UIState.BackupError);
        }

        protected override void MessageSinkController_OnProcessingProgress(Object sender, ProcessingProgressEventArgs args)
        {
            // Progress is forwarded, and logged, only while a subscriber exists.
            if (delegateBackupFileTransfer != null)
            {
                delegateBackupFileTransfer(sender, args);
                DBG.VERBOSE(String.Format("BackupLiteMonitorShell::OnProcessingProgress() - {0}% File: {1}",
                                args.Progress, args.File));
            }
        }

        /// <summary>
        /// Results arrive per file: ok posts a sent-to line, nothing_to_do is only logged, and any
        /// other result sets the error state and posts a failure line. Lines go to
        /// mDelegateFileStatusMessage through BeginInvoke, which runs it on this form's thread and
        /// returns without waiting; exceptions, including a sender that is not a controller, are
        /// logged.
        /// </summary>
        protected override void MessageSinkController_OnProcessingFinish(Object sender, ProcessingEventArgs args)
        {
            StringBuilder sb = new StringBuilder();
            
            DBG.VERBOSE("BackupLiteMonitorShell::OnProcessingFinish() - " + args.File);
            try
            {
                Thread.CurrentThread.CurrentUICulture = ci;
                IMessageSinkController msc = (IMessageSinkController)sender;
                if (args.Result == ResultCodes.ResultCode.ok)
                {
                    // SentTo.Text receives the file name without its folders as {0} and the plan
                    // name as {1}.
                    sb.AppendFormat(String.Format(resourcesFormStringsBackupLite.GetString("SentTo.Text"), Path.GetFileName(args.File), msc.GetName()));

                    object[] args2 = { sb.ToString() };
                    DBG.VERBOSE("BAckupLiteMonitorShell::MessageSinkController_OnProcessingFinish() - " + sb.ToString());
                    this.BeginInvoke(mDelegateFileStatusMessage, args2);   
                }
                else if (args.Result == ResultCodes.ResultCode.nothing_to_do) //ignore this result code
                {
                    DBG.VERBOSE("BackupLiteMonitorShell::MessageSinkController_OnProcessingFinish() - Nothing to do for " + Path.GetFileName(args.File));
                }
                else
                {
                    if (delegateUpdateUIStatus != null)
                        delegateUpdateUIStatus(UIState.BackupError);

                    sb.AppendFormat(resourcesFormStringsBackupLite.GetString("BackUpFailed.Text"), Path.GetFileName(args.File), msc.GetName());

                    object[] args2 = { sb.ToString() };
                    DBG.VERBOSE("BackupLiteMonitorShell::MessageSinkController_OnProcessingFinish() - " + sb.ToString());
                    this.BeginInvoke(mDelegateFileStatusMessage, args2);
                }
            }
            catch(Exception ex)
            {
                DBG.VERBOSE("BackupLiteMonitorShell::MessageSinkController_OnProcessingFinish() - " + ex.ToString());
            }
        }


        /// <summary>
        /// Mirrors the idle bit onto the controller. When idle is set, BackupComplete is set once;
        /// later idle reports find it already true and change nothing.
        /// </summary>
        protected override void MessageSinkController_OnStatusChanged(Object sender, EngineControllerStatusChangedEventArgs args)
        {
            IMessageSinkController msc = (IMessageSinkController)sender;
            String name = msc.GetName();

            if ((StatusCode.idle & args.Status) != StatusCode.idle)
            {
                msc.SetIdle(false);
            }
            else
            {
                msc.SetIdle(true);

                if (!msc.BackupComplete())
                {
                    DBG.INFO("BackupLiteMonitorShell::MessageSinkController_OnStatusChanged() - Backup complete, setting BackupComplete = true for " + name);
                    msc.SetBackupComplete(true);
                }
            }
        }

        /// <summary>
        /// Maps the flag to icon and balloon timeout: Info uses 5000, Warning 10000, Error and
        /// Permanent 0; any other flag keeps None and 5000. A URL is stored in mLastGoUrl and the
        /// balloon is tagged with mGoUrlId; without one, only Permanent tags it with the sink's id
        /// and the rest use Guid.Empty.
        /// </summary>
        protected override void MessageSinkController_OnNotifyUser(Object sender, NotifyUserEventArgs args)
        {
            bool updateOnlineUrl = false;
            Tanagra.Utility.NotifyIconEx.NotifyInfoFlags flag = Tanagra.Utility.NotifyIconEx.NotifyInfoFlags.None;
            int timeout = 5000;

            switch (args.Flag)
            {
                case NotifyUserEventArgs.NotifyUserFlag.Info:
                    flag = Tanagra.Utility.NotifyIconEx.NotifyInfoFlags.Info;
                    break;
                case NotifyUserEventArgs.NotifyUserFlag.Warning:
                    flag = Tanagra.Utility.NotifyIconEx.NotifyInfoFlags.Warning;
                    timeout = 10000;
                    break;
                case NotifyUserEventArgs.NotifyUserFlag.Error:
                    timeout = 0;
                    flag = Tanagra.Utility.NotifyIconEx.NotifyInfoFlags.Error;
                    break;
                case NotifyUserEventArgs.NotifyUserFlag.Permanent:
                    updateOnlineUrl = true;
                    timeout = 0;
                    flag = Tanagra.Utility.NotifyIconEx.NotifyInfoFlags.Error;
                    break;
            }

            if (args.Url.Length > 0)
            {
                mLastGoUrl = args.Url;
                NotifyIcon.ShowBalloon(args.Caption, args.Message, flag, timeout, mGoUrlId);
            }
            else
            {
              NotifyIcon.ShowBalloon(args.Caption, args.Message, flag, timeout,
                    (updateOnlineUrl) ? ((IMessageSinkController)sender).GetMessageSinkId() : Guid.Empty);
            }

            // Info balloons are not logged; every other flag is.
            if (args.Flag != NotifyUserEventArgs.NotifyUserFlag.Info)
            {
                DBG.INFO("BackupLiteMonitorShell::MessageSinkController_OnNotifyUser() - Showing balloon message - " + args.Message);
            }

        }

        /// <summary>
        /// Closes the window and writes False to Behavior/RemindCloseMainWindow in the session
        /// settings.
        /// </summary>
        protected override void DoCloseMainWindowFromBalloon()
        {
            if (mGartelixMain != null)
            {
                mGartelixMain.Close();
                ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.Session, "Behavior", "RemindCloseMainWindow", bool.FalseString);
            }
        }


        // Requirement 5#3a: Backing-off. 
        protected override DateTime CalculateBackOffTime()
        {
            // While the window is the active form the result is DateTime.MinValue, a time already
            // past; otherwise it is the last user activity plus mBackOffInterval seconds. Example:
            // activity at 12:00:00 with an interval of 300 gives 12:05:00.
            if (mGartelixMain != null)
            {
                if (mGartelixMain.IsActive)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return mLastUserActivity.AddSeconds(mBackOffInterval);
                }
            }
            else
            {
                return mLastUserActivity.AddSeconds(mBackOffInterval);
            }
        }

        #endregion

        #region Shell User Control

        /// <summary>
        /// zeroExists is true when at least one plan is counted; the Suspend and Restore tray items
        /// are shown only then, and an open window gets the same flag plus the current plan, which
        /// may be null.
        /// </summary>
        protected override void UpdateMenuOptions()
        {
            bool zeroExists = false;

            if (mTotalBackupCount > 0)
            {
                zeroExists = true;
            }

            mSuspendBackupsMenuItem.Visible = mRestoreFilesMenuItem.Visible = zeroExists;

            if (mGartelixMain != null)
            {
                mGartelixMain.UpdateMenuOptions(zeroExists);
                mGartelixMain.SetBackupPlan(mMessageSinkController);
            }
        }

        #region Public Event Handlers

        /// <summary>
        /// Order of checks: a disposed shell throws, shutdown returns, an open modal form or the
        /// purchase selection is brought forward instead, and otherwise the window is built only if
        /// none exists. An already open window is not re-activated by this method; only
        /// UpdateMenuOptions runs for it.
        /// </summary>
        public override void ShowMainWindow()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("BackupLiteMonitorShell Disposed");
            }
            if (ShuttingDown)
            {    // We don't want to start anything new if our application has asked us to quit
                return;
            }

            if (mOpenModalForm != null)
            {
                ShowSwan();
                mOpenModalForm.Activate();
                mOpenModalForm.Show();
            }
            else if (mSelectedItem == mPurchaseSelected)
            {
                ShowSwan();
                ShowPurchaseForm();
            }
            else
            {
                if (mGartelixMain == null)
                {
                    // The window receives the current plan, drive list and unready-drive list when
                    // it is constructed.
                    mGartelixMain = new SwanForm(mMessageSinkController, mDriveItemManager, mSourceDrivesNotReady);

                    if (mGartelixMain != null)
                    {
                        #region delegate events to Swan

                        // mSwanForm_Closed clears only mGartelixMain, so these fields keep
                        // pointing at the closed form's methods until the next window is built
                        // here.
                        delegateUpdateUIStatus = new DelegateUpdateUIStatus(mGartelixMain.HandleUIControl);
                        delegateUpdateSourceNotAvailableStatus = new DelegateUpdateSourceNotAvailableStatus(mGartelixMain.UpdateSourceNotAvailable);
                        delegateCountersStatus = new DelegateCountersStatus(mGartelixMain.UpdateCounter);
                        delegateUpdateUIStatusBeforeScanning = new DelegateUpdateUIStatusBeforeScanning(mGartelixMain.UpdateUIBeforeScanning);
                        delegateUpdateUIStatusAfterScanning = new DelegateUpdateUIStatusAfterScanning(mGartelixMain.UpdateUIAfterScanning);
                        delegateUpdateUIStatusWhileScanningFileTypes = new DelegateUpdateUIStatusWhileScanningFileTypes(mGartelixMain.SwanForm_UpdateFileTypes);

                        // The window's actions come back through SwanForm_BackupAction,
                        // SwanForm_MenuItemAction, AddBackup and the advanced-settings handler.
                        mGartelixMain.OnBackupAction += new BackupActionHander(SwanForm_BackupAction);
                        mGartelixMain.OnMenuItemAction += new MenuItemActionHander(SwanForm_MenuItemAction);
                        mGartelixMain.OnErrorAction += this.DefaultErrorActionHandler;
                        mGartelixMain.OnAddBackup += new AddBackupHandler(AddBackup);
                        mGartelixMain.UpdateAccountInfoMenuOption();
                        mGartelixMain.LoginUser = new LoginUserHandler(LoginUser);
                        mGartelixMain.CreateUser = new CreateUserHandler(CreateUser);
                        mGartelixMain.OnAdvancedOptionsClicked = new AdvancedOptionsHandler(DisplayAdvancedBackupConfiguration);
                        mGartelixMain.OnBuyNowAction = this.DefaultBuyNowActionHandler;

                        #endregion
                        // Setting this releases the wait loop in StartCounterBeforeScanning.
                        mMainFormLoaded = true;
                    }
                    // Starts a scan if none is pending or finished, or replays the data of a
                    // running or finished scan into the new window.
                    UpdateUIChartAndBarControls();

                    // The state shown follows the first matching bit: backing_up, then paused or
                    // error, then idle, else the backing-up view. Example: a status with both
                    // paused and idle bits shows BackupPausedDestinationAvailable.
                    if (mMessageSinkController == null)
                    {
                        if (delegateUpdateUIStatus != null)
                        {
                            InitializeBackupSettings();
                            delegateUpdateUIStatus(UIState.NoBackupPlanExists);
                        }
                    }
                    else
                    {
                        if (mMessageSinkController != null)
                        {
                            StatusCode sc = mMessageSinkController.GetStatus();
                            if ((StatusCode.backing_up & sc) == StatusCode.backing_up)
                            {
                                if (delegateUpdateUIStatus != null)
                                    delegateUpdateUIStatus(UIState.BackingUpWithDestinationAvailableAndNotLost);
                            }
                            else if ((StatusCode.paused & sc) == StatusCode.paused ||
                                     (StatusCode.error & sc) == StatusCode.error)
                            {
                                if (delegateUpdateUIStatus != null)
                                    delegateUpdateUIStatus(UIState.BackupPausedDestinationAvailable);
                            }
                            else if ((StatusCode.idle & sc) == StatusCode.idle)
                            {
                                if (delegateUpdateUIStatus != null)
                                    delegateUpdateUIStatus(UIState.BackupComplete);
                            }
                            else
                            {
                                if (delegateUpdateUIStatus != null)
                                    delegateUpdateUIStatus(UIState.BackingUpWithDestinationAvailableAndNotLost);
                            }
                        }
                    }

                    // Closing the window clears mGartelixMain, and the next call builds a new one.
                    mGartelixMain.Closed += new EventHandler(mSwanForm_Closed);
                    this.ShowSwan();


                    // FullRegDrive defaults to True, so the device registration update runs only
                    // after it was stored as False, and True is written back once the update
                    // succeeds.
                    if (IsRegistered())
                    {
                        bool registerExternalDevice = Convert.ToBoolean(RegistryConfigInfo.Instance.GetValue("FullRegDrive", bool.TrueString));
                        if (!registerExternalDevice)
                        {
                            if (UpdateExternalDeviceRegistration())
                                RegistryConfigInfo.Instance.SetValue("FullRegDrive", bool.TrueString);
                        }
                    }
                    else
                    {
                        // For unregistered installs the eval form shows only while bShowEvalForm
                        // is set, and the email preference is saved once, when a client email
                        // exists and EmailSent is empty. An empty or non-boolean KeepInformed
                        // makes Convert.ToBoolean throw, and the empty catch skips the save.
                        if (bShowEvalForm)
                            ShowEvalForm(false);
                        String emailSent = (String)RegistryConfigInfo.Instance.GetValue("EmailSent", String.Empty);
                        if (ConfigManager.Instance.ClientEmail != String.Empty && emailSent == String.Empty)
                        {
                            string keepInformed = (string)RegistryConfigInfo.Instance.GetValue("KeepInformed", String.Empty);

                            try
                            {
                                SaveEmailInformedInfo(Convert.ToBoolean(keepInformed));
                            }
                            catch { };
                        }                        
                    }

                    CheckAccount(false);
                }
            }
            // Runs for the modal and purchase branches too, but not after the two early returns.
            UpdateMenuOptions();
        }



        /// <summary>
        /// A minimized window is restored; setting TopMost true and back to false lifts it above
        /// other windows without pinning it there, and SetForegroundWindow gives it focus.
        /// Registration status and menu checks are refreshed on every call, the pause or resume
        /// option only when a plan exists.
        /// </summary>
        public void ShowSwan()
        {
            if (mGartelixMain == null)
                return;

            if (mGartelixMain.WindowState == FormWindowState.Minimized)
                mGartelixMain.WindowState = FormWindowState.Normal;

            mGartelixMain.Activate();
            mGartelixMain.Show();
            mGartelixMain.TopMost = true;
            mGartelixMain.TopMost = false;

            // Force the window to the foreground.
            User32.SetForegroundWindow(mGartelixMain.Handle.ToInt32());

            DoUIRefreshRegistrationStatus(IsRegistered(), mAllowUpdates);

            SetMainMenuSettingsOptions();

            if (mMessageSinkController != null)
            {
                DoCheckSystemPauseStatus();
            }
        }

        /// <summary>
        /// Clearing the reference is what lets the next ShowMainWindow build a fresh window.
        /// </summary>
        private void mSwanForm_Closed(object sender, EventArgs e)
        {
            mGartelixMain = null;
            Shell32.FlushMemory();
        }

        #endregion

        #region Swan's callbacks

        /// <summary>
        /// Pause here suspends until the system is idle. CreateBackup starts a new thread through
        /// the object overload, which Invoke then marshals back to this form's thread, so the wait
        /// cursor covers only the dispatch and not the creation.
        /// </summary>
        private void SwanForm_BackupAction(object sender, UIActionEventArgs args)
        {
            Cursor.Current = Cursors.WaitCursor;

            DBG.INFO("BackupLiteMonitorShell::SwanForm_BackupAction() - UI option selected = " + args.EnumUIAction);

            switch (args.EnumUIAction)
            {
                case UIAction.Pause:
                    DoSuspendBackupsUntilSystemIdle();
                    break;
                case UIAction.Resume:
                    DoResumeAllBackups();
                    break;
                case UIAction.CreateBackup:
                    {
                        long size = MDriveInfo.GetDriveMaxFileSize(args.Destination, true);
                        ParameterizedThreadStart start = new ParameterizedThreadStart(CreateBackup);
                        Thread thread = new Thread(start);
                        thread.Name = "CreateBackupThread";
                        thread.Start(args.Drive);
                    }
                    break;
                default:
                    break;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Each menu action maps to one handler; ShowFailedFiles and ShowPendingFiles share the
        /// file-status view, ShowActivity and ShowRecentActivity the daily summary, and SimpleMode
        /// and AdvancedMode both call DoAutoDelete. Unlisted actions are ignored.
        /// </summary>
        private void SwanForm_MenuItemAction(object sender, MenuItemEventArgs args)
        {

            DBG.INFO("BackupLiteMonitorShell::SwanForm_MenuItemAction() - Menu option selected = " + args.EnumMenuItemAction);

            switch (args.EnumMenuItemAction)
            {
                case MenuItemAction.About:
                    DoAbout();
                    break;
                case MenuItemAction.Feedback:
                    DoSendFeedback();
                    break;
                case MenuItemAction.Help:
                    DoHelp();
                    break;
                case MenuItemAction.ViewHelp:
                    DoViewHelp();
                    break;
                case MenuItemAction.RestoreFiles:
                    DoRestoreFiles();
                    break;
                case MenuItemAction.Reactivate:
                    DoReactivate();
                    break;
                case MenuItemAction.Remove:
                    DoProcessRemoveBackup();
                    break;
                case MenuItemAction.PauseIndefinite:
                    DoSuspendBackupsIndefinitely();
                    break;
                case MenuItemAction.PauseSystemIdle:
                    DoSuspendBackupsUntilSystemIdle();
                    break;
                case MenuItemAction.Resume:
                    DoResumeBackups();
                    break;
               case MenuItemAction.ShowFailedFiles:
                case MenuItemAction.ShowPendingFiles:
                    DoShowFileStatus();
                    break;
                case MenuItemAction.ShowActivity:
                case MenuItemAction.ShowRecentActivity:
                    DoShowDailySummary();
                    break;
                case MenuItemAction.CheckForUpdates:
                    CheckUpdates();
                    break;
                case MenuItemAction.VerifyBackups:
                    DoVerifyBackups();
                    break;
                case MenuItemAction.Register:
                    DoRegister();
                    break;
                case MenuItemAction.Purchase:
                    DoPurchase(true);
                    break;
                case MenuItemAction.SimpleMode:
                case MenuItemAction.AdvancedMode:
                    DoAutoDelete();
                    break;
                case MenuItemAction.ManageAccount:
                    CheckAccount(false);
                    break;
                case MenuItemAction.AccountInfo:
                    ShowAccountInfo();
                    break;
                case MenuItemAction.ProtectMoreComputers:
                    DoProtectMultipleComputers();
                    break;
                case MenuItemAction.LaunchGartelixSend:
                    DoGartelixSend();
                    break;
                case MenuItemAction.LaunchGartelixSync:
                    DoAutoSync();
                    break;
                case MenuItemAction.Upgrade:
                    DoDashboard();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Returns early, in order, when prompting is off, when prompting is for free trials only
        /// and the install is registered, or when the session setting ShowLogin, default True, is
        /// False. The check itself is delegated to the window and skipped while it is closed.
        /// </summary>
        protected override void CheckAccount(bool showOnlinePage)
        {
            if (!mShowAccountPrompt)
                return;

            if (mShowAccountPromptForFreeTrialsOnly && IsRegistered())
                return;

            bool bShowLogin = Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Session, "Setting", "ShowLogin", bool.TrueString));

            if (!bShowLogin)
                return;

            if (mGartelixMain != null)
                mGartelixMain.CheckAccount(showOnlinePage);

        }

        #region Advanced Backup Configuration

        /// <summary>
        /// A null controller is created afresh and any saved user rules dropped. An existing one is
        /// reset, and while no plan exists the user's saved rules replace the reset ones.
        /// </summary>
        private void InitializeBackupSettings()
        {
            if (mCreateBackupController == null)
            {
                mCreateBackupController = new CreateBackupController();
                mUserSelectedRules = null;
                return;
            }

            mCreateBackupController.ResetInformation();
            if (mTotalBackupCount == 0 && mUserSelectedRules != null)
            {
                //since we are clearing all the tallies, we should save the defaults
                mCreateBackupController.CurrentProcessingRules = mUserSelectedRules;
            }
        }

        /// <summary>
        /// Builds the arguments for the settings screen. With no plan they come from
        /// mCreateBackupController and carry the flags false, true and Guid.Empty; with a plan they
        /// are read from the first controller's settings file and rules, carry true, false and the
        /// plan's id, and are assigned to mCreateBackupController so the close handler can save
        /// them.
        /// </summary>
        private void DisplayAdvancedBackupConfiguration(object sender)
        {
            // The stopwatch is started and stopped around each step without a reset, so each
            // logged figure is the running total up to that step.
            Stopwatch stopWatch = new Stopwatch();
            OpenSelectedSettingsEventArgs args = null;
            Tanagra.DataClad.IMessageSinkController[] msc = mEngineController.EnumMessageSinkControllers();
            int numOfProviders = msc.Length;
            if (numOfProviders == 0)
            {
                stopWatch.Start();
                ProcessingRules rules = ProcessingRulesHelper.CopyHack(mCreateBackupController.CurrentProcessingRules);
                args = new OpenSelectedSettingsEventArgs(false, true, Guid.Empty, rules, mCreateBackupController.Revisions,mCreateBackupController.RevisionsEnabled,
                                                        mCreateBackupController.Encrypt, mCreateBackupController.Password);
                stopWatch.Stop();
                DBG.INFO("### step 1 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);

            }
            else
            {
                if (mCreateBackupController == null)
                {
                    stopWatch.Start();
                    mCreateBackupController = new CreateBackupController();
                    stopWatch.Stop();
                    DBG.INFO("### step 2 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);

                }
                else
                {
                    stopWatch.Start();
                    mCreateBackupController.ResetInformation();
                    if (mTotalBackupCount == 0 && mUserSelectedRules != null)
                    {
                        //since we are clearing all the tallies, we should save the defaults
                        mCreateBackupController.CurrentProcessingRules = mUserSelectedRules;
                    }
                    stopWatch.Stop();
                    DBG.INFO("### step 3 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);
                }

                stopWatch.Start();
                // Only the first controller is used, matching the one-plan rule kept by
                // CreateBackup.
                Tanagra.DataClad.IMessageSinkController controller = (Tanagra.DataClad.IMessageSinkController)msc[0];
                if (controller == null)
                    throw new GalvilixException("Failed to get the specified message sink controller");

                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty, controller.PathToSettings());
                // Example: a stored value of 3 gives 2, and a missing value falls back to 1 and
                // gives 0.
                int revisions = settings.GetSettingInt("ProviderSettings", "revisions", 1) - 1; //UI settings has default 1 version, so we need to subtract by 1.
                bool revisionsEnabled = Convert.ToBoolean(settings.GetSettingStr("ProviderSettings", "revisions_enabled", bool.FalseString));
                bool encrypt = Convert.ToBoolean(settings.GetSettingStr("ProviderSettings", "secure", bool.FalseString));
                string id = settings.GetSettingStr("Instance", "ID", null);
                // Only the rules for this plan's id are kept.
                ProcessingRules rules = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules, id, true);

                mCreateBackupController.Revisions = revisions;
                mCreateBackupController.RevisionsEnabled = revisionsEnabled;
                mCreateBackupController.Encrypt = encrypt;
                mCreateBackupController.CurrentProcessingRules = rules;
                args = new OpenSelectedSettingsEventArgs(true, false, new Guid(id), rules, revisions,revisionsEnabled,encrypt);
                stopWatch.Stop();
                DBG.INFO("### step 4 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);

            }
            DisplayAdvancedBackupConfiguration(sender, args);
        }

        // Requirement 4#1.
        private void DisplayAdvancedBackupConfiguration(object sender, OpenSelectedSettingsEventArgs args)
        {
            // The control is rebuilt whenever it is null or disposed, which is the case after
            // every CloseAdvancedConfigurationControl; the controller is rebuilt only for a
            // different provider id. newControl records whether either was rebuilt, so events are
            // wired after a rebuild. Logged step times accumulate as in the overload above.
            bool newControl = false;
            Stopwatch stopWatch = new Stopwatch();


            if (mAdvancedConfigurationCtrl == null || mAdvancedConfigurationCtrl.IsDisposed)
            {
                stopWatch.Start();
                UInt64 freeSpace = 0;
                try
                {
                    // Free space of the drive selected in the window; if reading it fails, the
                    // value stays 0 and only a verbose log is written.
                    DriveItem driveItem = mGartelixMain.GetSelectedDrive();
                    freeSpace = driveItem.DriveFreeSpace;
                }
                catch (Exception e)
                {
                    DBG.VERBOSE("BackupLiteMonitorShell::DisplayAdvancedBackupConfiguration - Couldn't retrieve drive's free space -" +
                        e.ToString());
                }
                bool hideSkipUpdate = true;

                mAdvancedConfigurationCtrl = new AdvancedConfigurationCtrlLite(args.SaveSettings, args.ForCreateBackup,
                                                                            args.Id, args.Encrypted, hideSkipUpdate, freeSpace);
                newControl = true;
                // An existing controller is pointed at the new control so both refer to the same
                // screen.
                if (mAdvancedConfigurationController != null)
                {
                    mAdvancedConfigurationController.ConfigCtrl = mAdvancedConfigurationCtrl;
                }
                stopWatch.Stop();
                DBG.INFO("### step 5 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);
            }

            // Requirement 4#1a. Creation of advanced configuration controller and providing it
            // with args.ProcessingRules which contains the default values.
            // Note: 5#2 same rules applies to "existing backup" or "create new backup".
            if (mAdvancedConfigurationController == null || mAdvancedConfigurationController.ProviderInstanceId != args.Id)
            {
                stopWatch.Start();
                // Example: opening for a new plan passes Guid.Empty, so a controller left over
                // from an existing plan's id is replaced here.
                mAdvancedConfigurationController = new AdvancedConfigurationController(args.ProcessingRules,
                        mAdvancedConfigurationCtrl, args.Id, String.Empty, args.SaveSettings);

                mAdvancedConfigurationController.OnAddExcludedFolderToIncludeHandler = RejectAddingExcludedFolderToIncludeRules;
                newControl = true;
                stopWatch.Stop();
                DBG.INFO("### step 6 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);
            }
            else
            {
                stopWatch.Start();
                // Same provider: only the rules are swapped and the tally trackers reset.
                mAdvancedConfigurationController.ProcessingRules = args.ProcessingRules;
                mAdvancedConfigurationController.ResetTallyTrackers();
                stopWatch.Stop();
                DBG.INFO("### step 7 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);
            }

            // Requirement 4#1a. Assigning providers Advanced Control  callback functions with 
            // a new advanced configuration controller.
            stopWatch.Start();
            // After a rebuild, the control's rule events are bound to the controller and its exit
            // to CloseAdvancedConfigurationControl; otherwise the existing bindings stay and the
            // tallies resume.
            if (newControl)
            {
                mAdvancedConfigurationCtrl.OnAddRulesAction += new AddToRulesActionHandler(mAdvancedConfigurationController.AddRulesAction);
                mAdvancedConfigurationCtrl.OnRemoveRulesAction += new RemoveFromRulesActionHandler(mAdvancedConfigurationController.RemoveRulesAction);
                mAdvancedConfigurationCtrl.OnRemoveTagRulesAction += new RemoveTagFromRulesActionHandler(mAdvancedConfigurationController.RemoveTagRulesAction);
                mAdvancedConfigurationCtrl.OnAddPathRulesAction += new AddPathToRulesActionHandler(mAdvancedConfigurationController.AddPathToRulesAction);
                mAdvancedConfigurationCtrl.ExitClicked += new AdvancedConfigurationCtrlLite.AdvancedConfigurationCtrlExitHandler(CloseAdvancedConfigurationControl);
            }
            else
            {
                mAdvancedConfigurationCtrl.ResumeTallies();
            }

            // Reassigned on every display because the controller may have been replaced above.
            mAdvancedConfigurationCtrl.IsDefaultRuleHandler = mAdvancedConfigurationController.IsDefaultRule;

            // Requirement 4#1a. Assigning the Advanced Control's processing rule to the new controller's provider 
            // - args.Rules.

            mAdvancedConfigurationCtrl.ProcessingRules = args.ProcessingRules;

            // AddRulesToUI runs after the control has its rules, and the control then replaces the
            // window's current panel.
            mAdvancedConfigurationController.AddRulesToUI();

            stopWatch.Stop();
            DBG.INFO("### step 8 - BackupLiteMonitorShell:DisplayAdvancedBackupConfiguration() - " + stopWatch.ElapsedMilliseconds);

            // Requirement 4#2.
            // The configuration interface is now refreshed with the current rules from advanced configuration controller, which
            // displays all the rules parsed from the current provider.
            // Replacing SwanForm's panel with the current refreshed advanced configuration control (i.e. controller is monitoring changes).
            
            mGartelixMain.AddUserControl(mAdvancedConfigurationCtrl, AdvancedConfigurationCtrlLite.CtrlKey);
        }

        /// <summary>
        /// Shows the excluded-folder error with the product name and always returns false. The
        /// message box is owned by sender when it is a window; otherwise it has no owner.
        /// </summary>
        private bool RejectAddingExcludedFolderToIncludeRules(object sender, string path)
        {
            if (sender is IWin32Window)
            {
                MsgBox.ShowMsg((IWin32Window)sender, resourcesFormStrings.GetString("Error.Text"),
                    String.Format(resourcesFormStringsBackupLite.GetString("ExcludedFileError.Text"), mProductName),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
            else if (sender is Control)
            {
                Control owner = (Control)sender;
                try
                {
                    while (owner.Parent != null)
                        owner = owner.Parent;
                }
                catch (Exception)
                {
                }
                MsgBox.ShowMsg(owner, resourcesFormStrings.GetString("Error.Text"),
                    String.Format(resourcesFormStringsBackupLite.GetString("ExcludedFileError.Text"), mProductName),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
            else
            {
                MsgBox.ShowMsg(null, resourcesFormStrings.GetString("Error.Text"),
                    String.Format(resourcesFormStringsBackupLite.GetString("ExcludedFileError.Text"), mProductName),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
            return false;
        }

        /// <summary>
        /// Closes the panel first. On OK the edited rules become the creation rules, are remembered
        /// as the user's choice while no plan exists, and a rescan previews them. A new plan also
        /// takes the encryption choice, the password and its ProtectData result. For an existing
        /// plan, settings are written to its file, reloaded into InstanceManager and then applied
        /// by the engine, in that order. The control is disposed on OK and Cancel alike.
        /// </summary>
        public void CloseAdvancedConfigurationControl(bool saveSettings, bool createBackup, Guid providerId)
        {
            mGartelixMain.SwanForm_CloseScreenControl();

            if (mAdvancedConfigurationCtrl.OkClicked)
            {
                mCreateBackupController.CurrentProcessingRules = mAdvancedConfigurationController.ProcessingRules;
                if (mTotalBackupCount == 0)
                {
                    //save this rule selection, so that we don't reset it later
                    mUserSelectedRules = mCreateBackupController.CurrentProcessingRules;
                }
                Rescan();

                if (createBackup)
                {
                    mCreateBackupController.Encrypt = mAdvancedConfigurationCtrl.EncryptBackup;
                    if (mCreateBackupController.Encrypt)
                    {
                        mCreateBackupController.Password = mAdvancedConfigurationCtrl.Password;
                        mCreateBackupController.EncryptedPassword = Microsoft.Samples.DPAPI.DataProtection.ProtectData(mAdvancedConfigurationCtrl.Password, "Galvilix.BMU.Configuration", 5);                        
                    }
                }

                if (saveSettings)
                {                        
                    String path = mEngineController.GetMessageSinkControllerById(providerId).PathToSettings();
                    mCreateBackupController.SaveModifiedBackupInfo(providerId, path);
                    InstanceManager.Instance.LoadSettings(providerId.ToString());
                    mEngineController.ConfigMessageSink(providerId);
                }
            }

            mAdvancedConfigurationCtrl.Dispose();
            mAdvancedConfigurationCtrl = null;

        }
        #endregion
        #endregion

        #region Creating Backup

        /// <summary>
        /// Only one plan is allowed: an existing one produces an information box and nothing else.
        /// A new plan's name suffix is the local time formatted as
        /// year-month-day_hour-minute-second, so it is unique only to the second.
        /// </summary>
        private void CreateBackup(DriveItem drive)
        {
            try
            {

                if (mMessageSinkController != null)
                {
                    MsgBox.ShowMsg(mGartelixMain, mProductName, FormStrings.ActiveBackupExists_Text,
                        MsgBox.MsgIcons.Information, MsgBox.MsgButtons.OK);
                    return;
                } if (mMessageSinkController == null)
                {
                    // creating a new name for the new backup.
                    string extraString = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    DestinationItem destinationItem = new DestinationItem(drive, extraString, string.Empty, false);
                    DoCreateBackup(destinationItem);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::CreateBackup() - " + ex.ToString());
            }
        }

        /// <summary>
        /// Thread entry for CreateBackupThread. Invoke runs the work on this form's thread and
        /// blocks the calling thread until it ends; a value that is not a DriveItem arrives as
        /// null.
        /// </summary>
        private void CreateBackup(Object dr)
        {
            DriveItem drive;
            MethodInvoker methodInvoker;
            try
            {

                if (InvokeRequired)
                {
                    methodInvoker = delegate
                    {
                        DriveItem driveTmp = (dr as DriveItem);
                        CreateBackup(driveTmp);
                    };
                    Invoke(methodInvoker);
                }
                else
                {
                    drive = (dr as DriveItem);
                    CreateBackup(drive);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::CreateBackup() - " + ex.ToString());
            }
        }


        /// <summary>
        /// The controller fills the four metrics tables through ref and returns a response; only
        /// Success leads to AddBackup and the backing-up state. A failed response and an exception
        /// both roll back through DoRemoveProviderInstance and show the same error box.
        /// </summary>
        private void DoCreateBackup(DestinationItem destinationItem)
        {
            Thread.CurrentThread.CurrentUICulture = ci;

            try
            {
                if (mCreateBackupController == null)
                    mCreateBackupController = new CreateBackupController();
                
                Hashtable metrics = null;
                Hashtable metricsCalendar = null;
                Hashtable metricsSource = null;
                Hashtable metricsAge = null;

                bool isBackupCreated = false; 

                // The localized Backup.Text string is passed as the logs directory name.
                string logsDirectory = resourcesFormStringsBackupLite.GetString("Backup.Text");

                CreateBackupResponse createBackupResponse;
                createBackupResponse = mCreateBackupController.CreateBackup(destinationItem, logsDirectory, ref metrics, ref metricsCalendar, ref metricsSource, ref metricsAge);
                CreateBackupController.SaveBackupResponse saveResult = createBackupResponse.SaveBackupResponse;

                // Only Success counts as success. Any other response goes down the rollback
                // path below.
                if (saveResult == CreateBackupController.SaveBackupResponse.Success)
                {
                    AddBackup(createBackupResponse.RuleConfig, createBackupResponse.ProcessingRules, createBackupResponse.BackupName);
                    isBackupCreated = true;
                    // mFirstTimeConfig turns false only after a successful creation.
                    mFirstTimeConfig = false;
                }

                if (isBackupCreated)
                {
                    if (mGartelixMain != null && delegateUpdateUIStatus != null)
                        delegateUpdateUIStatus(UIState.BackingUp);
                }
                else
                {
                    DBG.ERROR("### BackupLiteMonitorShell::DoCreateBackup() - Error creating backup, reverse all changes");
                    //remove any partially added backup from the database
                    DoRemoveProviderInstance();
                    MsgBox.ShowMsg(mGartelixMain, resourcesFormStrings.GetString("Error.Text"), resourcesFormStringsBackupLite.GetString("CannotCreateBackupFolder.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::DoCreateBackup() - " + ex.ToString());
                DBG.ERROR("### BackupLiteMonitorShell::DoCreateBackup() - Error creating backup, reverse all changes");
                //remove any partially added backup from the database
                DoRemoveProviderInstance();
                MsgBox.ShowMsg(mGartelixMain, resourcesFormStrings.GetString("Error.Text"), resourcesFormStringsBackupLite.GetString("CannotCreateBackupFolder.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }

        }

        /// <summary>
        /// Hands the job to the shell facade; errors, including a task value that is not a
        /// RuleTask, are logged only. The window's OnAddBackup event also lands here.
        /// </summary>
        public void AddBackup(Hashtable ruleConfig, ProcessingRules rules, string backupName)
        {
            try
            {
                DBG.INFO("BackupLiteMonitorShell::AddBackup() - Creating backup for " + backupName);

                BackupLiteShell.Instance.Facade.AddJob(ruleConfig, rules);
                    
                // Only AddBackup jobs change the rules being scanned, so only they trigger a rescan.
                if (ruleConfig != null && ruleConfig.ContainsKey("task"))
                {
                    RuleTask task = (RuleTask)ruleConfig["task"];
                    if (task == RuleTask.AddBackup)
                    {
                        // The new plan's rules become the creation rules before Rescan, because
                        // StartScanning prefers mCreateBackupController's rules even when a plan
                        // exists.
                        mCreateBackupController.CurrentProcessingRules = rules;
                        Rescan();
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::AddBackup() - " + ex.ToString());
            }
        }

        public void ConfigMessageSink(Guid id)
        {
            mEngineController.ConfigMessageSink(id);
        }
        #endregion

        #endregion

        #region Scanning Files & Strategies
        #region Scanner Event Handelers


        //Requirement 2#4: Update File Types and Display Details for the File Types
        private void UpdateUIChartAndBarControls()
        {
            // Three cases: no scan pending or finished starts one now on this thread; a running
            // scan with data replays all five types into the window; a finished scan resends the
            // tally and the table.
            try
            {
                if (!mPreparingToScan && !mScanningComplete)
                {
                    //There is no activity at all, just start scan to it.
                    Rescan();
                    return;
                }

                if (mScanningProgress && mFileTypeCollection != null && mFileTypeCollection.Count > 0)
                {
                    Scanner_UpdateFileType(mFileTypeCollection,FileType.Top5documents);
                    Scanner_UpdateFileType(mFileTypeCollection, FileType.Top5Pictures);
                    Scanner_UpdateFileType(mFileTypeCollection, FileType.Top5Musics);
                    Scanner_UpdateFileType(mFileTypeCollection, FileType.Top5Videos);
                    Scanner_UpdateFileType(mFileTypeCollection, FileType.Top5Others);
                }

                if (mScanningComplete && delegateUpdateUIStatusAfterScanning != null)
                {
                     delegateUpdateUIStatusAfterScanning(mFileTypeTally,mFileTypeCollection);
                }

               
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::UpdateUIChartAndBarControls() - " + ex.ToString());
            }
         
        }

        /// <summary>
        /// Runs on its own thread. mPreparingToScan is true from the start until the scan thread is
        /// launched, and the wait polls mMainFormLoaded every 100 ms. The countdown only runs with
        /// no plan: a count of 10 sends 10 down to 0, eleven calls about a second apart. The scan
        /// thread is a background thread, so it does not keep the process alive.
        /// </summary>
        private void StartCounterBeforeScanning(Object count)
        {
            #region Wait until the mMainFormLoaded is Loaded
            
            mPreparingToScan = true;
            while (true)
            {
                if (mMainFormLoaded)
                {
                    break;
                }
                else
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);                  
                }
            }
            #endregion

            #region Update mSwanForm to show "Preparing to Scan" and doing counter.
            if (delegateUpdateUIStatusBeforeScanning != null)
            {
                delegateUpdateUIStatusBeforeScanning();
            }


            if (mMessageSinkController == null)
            {
                for (int i = (int)count; i >= 0; i--)
                {
                    if (delegateCountersStatus != null)
                        delegateCountersStatus(i);

                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);

                }
            }
            #endregion
            mScanThread = new Thread(StartScanning);

            if (mScanThread != null)
            {
                try
                {
                    mScanThread.Name = "ScanThread";
                    mScanThread.IsBackground = true;
                    mScanThread.Priority = System.Threading.ThreadPriority.Normal;
                    mScanThread.Start();
                    DBG.VERBOSE("BackupLiteMonitorShell::StartCounterBeforeScanning() - Started Scanning thread");
                }
                catch { }
            }
            mPreparingToScan = false;
        }


        // Stop Scanning Thread
        private void StopScanning()
        {
            // Aborts a live scan thread and cancels and waits for a running tally; the finally
            // block clears both fields in every case so StartScanning can install fresh ones. When
            // StartScanning runs on mScanThread itself, the abort targets the current thread, and
            // the ThreadAbortException catch with ResetAbort lets that thread continue.
            try
            {
                try
                {
                    if (mScanThread != null && mScanThread.IsAlive)
                    {
                        // Thread.Abort should only be used as last resort
                        mScanThread.Abort();
                    }

                    if (mScanningManager != null)
                    {
                        FSTally2Command fst2 = mScanningManager.GetFileTally();

                        // GetFileTally() might return null.
                        if (fst2 != null && fst2.IsRunning)
                        {
                            fst2.CancelAndWait();
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                    Thread.ResetAbort();
                    DBG.VERBOSE("BackupMonitorShell::StopScanning() - Thread AbortEx" + ex.ToString());            
                }
                catch (ThreadInterruptedException ex)
                {
                    DBG.VERBOSE("BackupMonitorShell::StopScanning() - Thread InterruptEx" + ex.ToString());
                }
                catch (Exception ex)
                {
                    DBG.VERBOSE("BackupMonitorShell::StopScanning() - Thread GeneralEx " + ex.ToString());
                }
            }
            finally
            {
                mScanThread = null;
                mScanningManager = null;
            }

        }

        // Requirement 2#2. Starting Scanning time.
        // Then display scanning screen and display UI updates in SwanForm screen. 
        private void StartScanning()
        {
            // Folder choice: with no plan the creation rules are used, making a fresh controller
            // if none exists; with a plan the creation rules win when a controller exists, else
            // the plan's saved rules filtered by its id. The previous scan is then stopped, a new
            // manager built, unready source drives recorded, and five file-type filters added
            // before the scan starts.
            try
            {
                // Cleared first so UpdateUIChartAndBarControls does not treat the new scan as
                // finished.
                mScanningComplete = false;
                

                PathSpec[] pathSpecs;
                if (mMessageSinkController == null)
                {
                    //this should occur when we are not scanning for changes -- instead we are scanning new dots
                    if (mCreateBackupController == null)
                    {
                        mCreateBackupController = new CreateBackupController();
                        ProcessingRules rules = ProcessingRulesHelper.CopyHack(mCreateBackupController.CurrentProcessingRules);

                        pathSpecs = ProcessingRulesHelper.PathsForRules(rules, true);
                        mScanDirs = GetPathsToScan(pathSpecs);
                    }
                    else 
                    {
                        ProcessingRules rules = mCreateBackupController.CurrentProcessingRules;
                        pathSpecs = ProcessingRulesHelper.PathsForRules(rules, true);
                        mScanDirs = GetPathsToScan(pathSpecs);
                    }

                }
                else
                {
                    //instead of doing the work twice (once to get the list of paths to scan, and once to get the list of source not ready)
                    //get both at the same time.  use the pathspecs to scan, and then use them to get their root paths to find out which source is being backed-up
                    String id = mMessageSinkController.GetMessageSinkId().ToString();
                    ProcessingRules rules = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules, id,true);
                    PathSpec[] updatedPathSpecs = ProcessingRulesHelper.PathsForRules(rules, true);
                    
                    if (mCreateBackupController != null)
                    {
                        ProcessingRules newRules = mCreateBackupController.CurrentProcessingRules;

                        pathSpecs = ProcessingRulesHelper.PathsForRules(newRules, true);
                        mScanDirs = GetPathsToScan(pathSpecs);
                    }
                    else
                    {
                        mScanDirs = GetPathsToScan(updatedPathSpecs);
                    }
                }

                this.StopScanning();
                mScanningManager = new ScanningManager(this);

                // Reads mScanDirs, which must already be set above.
                UpdateSourceDrivesNotReady();

                mScanningManager.AddDirectoryToScan(mScanDirs);
                // Handlers go on the new manager only; the stopped one is dropped.
                mScanningManager.UpdateAllFileTypes += new ScanningHandler(Scanner_UpdateAllFileTypes);
                mScanningManager.ScanningFinished += new ScanningFinished(Scanner_UpdateAllFileTypesComplete);
                mScanningManager.AddFileTypeToFilter(FileType.Top5documents);
                mScanningManager.AddFileTypeToFilter(FileType.Top5Pictures);
                mScanningManager.AddFileTypeToFilter(FileType.Top5Musics);
                mScanningManager.AddFileTypeToFilter(FileType.Top5Videos);
                mScanningManager.AddFileTypeToFilter(FileType.Top5Others);
                mScanningManager.StartScanning();


            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::StartScanning() - " + ex.ToString());
            }

        }

        /// <summary>
        /// Example: a folder E:\Docs has the root E:\, and e:\ is added if that drive is not ready.
        /// Two folders on one drive add the root twice, so callers check Contains. Any exception,
        /// such as a null mScanDirs, makes the result null.
        /// </summary>
        private ArrayList GetSourceDrivesNotReady()
        {
            ArrayList drivesNotReady = new ArrayList();
            try
            {
                foreach (string s in mScanDirs)
                {
                    String drive = Path.GetPathRoot(s);
                    DriveInfo d = new DriveInfo(drive);
                    if (!d.IsReady)
                    {
                        drivesNotReady.Add(drive.ToLower());
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::GetSourceDrivesNotReady() " + ex.ToString());
                drivesNotReady = null;
            }
            return drivesNotReady;
        }

        /// <summary>
        /// Keeps the first occurrence of each path in the original order. Example: C:\A, C:\A and
        /// c:\a give C:\A and c:\a. A null input gives an empty list.
        /// </summary>
        private ArrayList GetPathsToScan(PathSpec[] pathSpecs)
        {
            ArrayList list = new ArrayList();
            if (pathSpecs != null)
            {
                foreach (PathSpec p in pathSpecs)
                {
                    // Paths are compared as written, since folder names differ by case on this host.
                    String path = p.Path;
                    if (!list.Contains(path))
                    {
                        list.Add(path);
                    }

                }
            }
            return list;
        }


        /// <summary>
        /// Runs StartScanning directly on the calling thread, with no countdown.
        /// </summary>
        private void Rescan()
        {
            StartScanning();
        }


        // Update Tally Hash Table

        private void UpdateTallyHashtableAfterScanningComplete(Hashtable ht)
        {
            // Keys are the enum name with Tally appended, such as Top5documentsTally. Clearing
            // first keeps Add from meeting a key that is already present.
            mFileTypeTally.Clear();
            if (ht != null && ht.Count > 0)
            {
                mFileTypeTally.Add(FileType.Top5documents, (TotalTally)ht[FileType.Top5documents + "Tally"]);
                mFileTypeTally.Add(FileType.Top5Pictures, (TotalTally)ht[FileType.Top5Pictures + "Tally"]);
                mFileTypeTally.Add(FileType.Top5Musics, (TotalTally)ht[FileType.Top5Musics + "Tally"]);
                mFileTypeTally.Add(FileType.Top5Videos, (TotalTally)ht[FileType.Top5Videos + "Tally"]);
                mFileTypeTally.Add(FileType.Top5Others, (TotalTally)ht[FileType.Top5Others + "Tally"]);
            }
        }


        /// <summary>
        /// A scan counts as complete only when no source drive is unready; otherwise
        /// mScanningComplete stays false and a later drive arrival rescans. The tally is rebuilt
        /// before the after-scan call.
        /// </summary>
        private void Scanner_UpdateAllFileTypesComplete(Hashtable ht)
        {
            mScanningProgress = false;
            if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count == 0)
            {
                mScanningComplete = true;
            }
            try
            {
                UpdateTallyHashtableAfterScanningComplete(ht);
                if (delegateUpdateUIStatusAfterScanning != null)
                { delegateUpdateUIStatusAfterScanning(mFileTypeTally, ht); }
            }
            catch (Exception ex)
            {
                DBG.VERBOSE("### BackupLiteMonitorShell::Scanner_UpdateAllFileTypesComplete() - " + ex.ToString());
            }
        }

        /// <summary>
        /// Any per-type update marks the scan as running and not complete.
        /// </summary>
        private void Scanner_UpdateFileType(Hashtable ht, FileType ft)
        {
            mScanningProgress = true;
            mScanningComplete = false;
            try
            {
                if (delegateUpdateUIStatusWhileScanningFileTypes != null)
                {
                     delegateUpdateUIStatusWhileScanningFileTypes(ft,ht);
                 }
            }
            catch (Exception ex)
            {
                DBG.VERBOSE("### BackupLiteMonitorShell::Scanner_UpdateFileType() - " + ex.ToString());
            }
        }

        /// <summary>
        /// The table is kept in mFileTypeCollection so a window opened later can replay it; a null
        /// or empty table sends no per-type calls.
        /// </summary>
        private void Scanner_UpdateAllFileTypes(Hashtable ht)
        {
            try
            {
                mScanningProgress = true;
                mFileTypeCollection = ht;
                if (ht != null && ht.Count > 0)
                {
                    Scanner_UpdateFileType(ht, FileType.Top5documents);
                    Scanner_UpdateFileType(ht, FileType.Top5Pictures);
                    Scanner_UpdateFileType(ht, FileType.Top5Musics);
                    Scanner_UpdateFileType(ht, FileType.Top5Videos);
                    Scanner_UpdateFileType(ht, FileType.Top5Others);
                }

            }
            catch (Exception ex)
            {
                DBG.VERBOSE("### BackupLiteMonitorShell::Scanner_UpdateAllFileTypes() - " + ex.ToString());
            }

        }
        #endregion
        #endregion

        /// <summary>
        /// An open About form is closed first. The restore name is the user name, an underscore and
        /// the localized Backup.Text, for example user1_Backup.
        /// </summary>
        public override void DoRestoreFiles()
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            if (mSelectedItem == mAboutSelected)
            {
                mAbout.Close();
                ResetOpenModalForm();
            }

            ShowMainWindow();

            string home = resourcesFormStringsBackupLite.GetString("Backup.Text");
            StringBuilder extraString = new StringBuilder();
            extraString.AppendFormat("{0}_{1}", Environment.UserName, home);
            mGartelixMain.DoRestore(mMessageSinkController, extraString.ToString());
        }


        /// <summary>
        /// Same About handling as DoRestoreFiles, then the window's own DoReactivate.
        /// </summary>
        public override void DoReactivate()
        {
            if (mSelectedItem == mAboutSelected)
            {
                mAbout.Close();
                ResetOpenModalForm();
            }

            ShowMainWindow();

            mGartelixMain.DoReactivate();
        }

        /// <summary>
        /// Copies the three tray menu checkmarks into the window.
        /// </summary>
        public override void SetMainMenuSettingsOptions()
        {
            if (mGartelixMain != null)
            {
                bool isChecked = mShowDailySummaryMenuItem.Checked;
                mGartelixMain.UpdateShowDailySummaryCheck(isChecked);
                mGartelixMain.UpdateShowFileStatusCheck(mShowFileStatusMenuItem.Checked);
                mGartelixMain.UpdateAutoDeleteCheck(mAutoDeleteMenuItem.Checked);
            }
        }

        protected override bool IsUIDisplayed()
        {
            return (mGartelixMain == null) ? false : true;
        }

        protected override void ShowAccountInfo()
        {
            DoAccountInfo(false);
        }

        /// <summary>
        /// The account control is reused until disposed. Removing the ExitClicked handler before
        /// adding it keeps a single binding to the current window's close method, because delegates
        /// with the same target and method compare equal.
        /// </summary>
        protected override void DoAccountInfo(bool showSpacePanel)
        {
            if (mAcctInfoControl == null || mAcctInfoControl.IsDisposed)
                mAcctInfoControl = new RegistrationInfoCtrl(showSpacePanel);

            ShowMainWindow();
            mAcctInfoControl.ExitClicked -= new EvalExitHandler(mGartelixMain.SwanForm_CloseScreenControl);
            mAcctInfoControl.ExitClicked += new EvalExitHandler(mGartelixMain.SwanForm_CloseScreenControl);
            mAcctInfoControl.OnRegistrationInfoActionHandler += new RegistrationInfoActionHandler(HandleRegistrationAction);

            mGartelixMain.AddUserControl(mAcctInfoControl, RegistrationInfoCtrl.CtrlKey);            
        }



        protected override void UpdateOnlineName()
        {
            if (mGartelixMain != null)
                mGartelixMain.SetOnlineName();
        }

        /// <summary>
        /// Skips unless forced or bConfigShowEval allows it. The control's texts are chosen once
        /// when it is built: when mOEM equals wd, ignoring case, the detect and key labels are set,
        /// otherwise auto-detect is hidden, and an expired trial gets the expired texts.
        /// bShowEvalForm is cleared after each showing.
        /// </summary>
        protected override void ShowEvalForm(bool bMustShow)
        {
            // if the config file says don't show the form, then don't
            if (!bMustShow && !bConfigShowEval)
                return;

            DBG.INFO("BackupLiteMonitorShell::ShowEvalForm() - Showing Eval form");
            Thread.CurrentThread.CurrentUICulture = ci;
            if (mEvalCtrl == null)
            {
                mEvalCtrl = new EvalCtrl();
                mEvalCtrl.OnEvalFormAction += this.DefaultEvalFormActionHandler;
                if (mOEM.ToLower().Equals("wd"))
                {
                    mEvalCtrl.SetDetectLabel(String.Format(resourcesFormStringsBackupLite.GetString("DetectDriveDesc.Text"), mProductName, mCompanyName), false);
                    mEvalCtrl.SetLabel1(String.Format(resourcesFormStringsBackupLite.GetString("EnterProductKeyDesc.Text"), mProductName), false);
                    mEvalCtrl.Text = String.Format(resourcesFormStringsBackupLite.GetString("RegistrationTitle.Text"), mProductName);
                    mEvalCtrl.SetThankYouLabel(String.Format(resourcesFormStringsBackupLite.GetString("RegistrationWelcome.Text"), mProductName));
                }
                else
                {
                    mEvalCtrl.HideAutoDetect();
                }
                if (TimeBomb.Expired())
                {
                    mEvalCtrl.SetLabel1(resourcesFormStringsBackupLite.GetString("EvalExpired.Text"), true);
                    mEvalCtrl.SetLabel2(String.Format(resourcesFormStringsBackupLite.GetString("TrackFiles.Text"), mProductName), false);
                    mEvalCtrl.SetCenterButton(resourcesFormStringsBackupLite.GetString("ViewPendingFiles.Text"));
                }
                else
                {
                    mEvalCtrl.SetCenterButton(resourcesFormStringsBackupLite.GetString("UseTrialVersion.Text"));
                }
            }

            if (mGartelixMain == null)
                ShowMainWindow();

            if (mGartelixMain != null)
                mGartelixMain.DoEval(mEvalCtrl);

            bShowEvalForm = false;
        }

        /// <summary>
        /// Sums backed-up and pending counts over all plans; with the window closed, each
        /// controller's count updates are on only around its reads. Days past expiry come from the
        /// invariant-culture date, and 30 or more turns on the special offer. Example: 40 days
        /// gives true, an empty date gives 0 and false. A total above Int32.MaxValue makes
        /// Convert.ToInt32 throw, and the catch logs it without a notice.
        /// </summary>
        protected override void DisplayExpirationNotice()
        {
            try
            {
                string expireDate = String.Empty;
                Int64 version = 0;
                Int64 pendingFiles = 0;

                IMessageSinkController[] msc = mEngineController.EnumMessageSinkControllers();
                foreach (IMessageSinkController arg in msc)
                {
                    if (mGartelixMain == null)
                        arg.SetUpdateCounts(true);
                    version += (Int64)arg.GetBackedUpCount();
                    pendingFiles += (Int64)arg.GetPendingQueueStats().count;
                    if (mGartelixMain == null)
                        arg.SetUpdateCounts(false);
                }

                int version2 = Convert.ToInt32(version + pendingFiles);

                int days = 0;
                expireDate = TimeBomb.ExpirationDate();
                DateTime result;
                TimeSpan daysPastExpiration;
                if (expireDate != string.Empty)
                {
                    result = DateTime.Parse(expireDate, System.Globalization.CultureInfo.InvariantCulture);
                    daysPastExpiration = DateTime.Now - result;
                    days = daysPastExpiration.Days;
                }

                DBG.INFO("BackupLiteMonitorShell::DisplayExpirationNotice() - Days past expiration = " + days);

                bSpecialOffer = false;
                if (days >= 30)
                    bSpecialOffer = true;

                DBG.INFO("BackupLiteMonitorShell::DisplayExpirationNotice() - Display Expiration toaster message, discount offer = " + bSpecialOffer);

                mExpireAlertForm = new ExpireAlertForm(version2, bSpecialOffer);

                if (mExpireAlertForm != null)
                {
                    mExpireAlertForm.OnExpireAlertAction += new ExpireAlertActionHandler(GartelixMain_ExpireAlertAction);
                }
                
                mExpireAlertForm.Display();
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::DisplayExpirationNotice() - " + ex.ToString());
            }

        }
        /// <summary>
        /// PURCHASE buys, CLOSE defers the reminder, EVAL opens the window with the eval form
        /// forced, DONTSHOW stops the alert; other buttons do nothing.
        /// </summary>
        private void GartelixMain_ExpireAlertAction(object sender, ExpireAlertForm.ButtonType buttonType)
        {
            switch (buttonType)
            {
                case ExpireAlertForm.ButtonType.PURCHASE:
                    DoPurchase(true);
                    break;

                case ExpireAlertForm.ButtonType.CLOSE:
                    DoRemindExpirationLater();
                    break;
                    
                case ExpireAlertForm.ButtonType.EVAL:
                    ShowMainWindow();
                    ShowEvalForm(true);
                    break;
                    
                case ExpireAlertForm.ButtonType.DONTSHOW:  // user wants to see the message ONLY ONCE
                    DoDontShowExpirationAlert();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// RegisterWindowMessage returns the same message id for the same string in every process,
        /// so another instance can post these quit and open messages to this one.
        /// </summary>
        protected override void RegisterQuitMessage()
        {
            sQuitGartelixMessage = User32.RegisterWindowMessage("QuitGartelixBackupLite");
            sOpenGartelixMessage = User32.RegisterWindowMessage("OpenGartelixBackupLite");
        }

        /// <summary>
        /// The box is owned by the main window, or by none while it is closed; the overload below
        /// does the same with a cancel button.
        /// </summary>
        protected override DialogResult ShowMessage(string title, string text, 
            MsgBox.MsgIcons icons, MsgBox.MsgButtons okButton)
        {
            return (MsgBox.ShowMsg(mGartelixMain, title, text, icons, okButton));
        }

        protected override DialogResult ShowMessage(string title, string text, 
            MsgBox.MsgIcons icons, MsgBox.MsgButtons okButton, MsgBox.MsgButtons cancelButton)
        {
            return (MsgBox.ShowMsg(mGartelixMain, title, text, icons, okButton, cancelButton));
        }

        protected override void UIUpdateAutoDeleteCheck(bool isChecked)
        {
            if (mGartelixMain != null)
                mGartelixMain.UpdateAutoDeleteCheck(isChecked);

        }

        protected override void DoUIUpdateShowFileStatusCheck(bool doShowFileStatus)
        {
            base.DoUIUpdateShowFileStatusCheck(doShowFileStatus);

            if (mGartelixMain != null)
                mGartelixMain.UpdateShowFileStatusCheck(doShowFileStatus);
        }

        protected override void DoUIUpdateShowDailySummaryCheck(bool set)
        {
            base.DoUIUpdateShowDailySummaryCheck(set);
            if (mGartelixMain != null)
                mGartelixMain.UpdateShowDailySummaryCheck(set);
        }

        public void DoCheckSystemPauseStatus()
        {
            if (mGartelixMain != null)
            {
                if (mSuspendBackupsMenuItem.MenuItems.Count > 0)
                {
                    DBG.INFO("BackupLiteMonitorShell::DoCheckSystemPauseStatus() - Call GartelixMain to show Pause All Backups options");
                    mGartelixMain.ShowPauseBackupsOption();
                }
                else
                {
                    DBG.INFO("BackupLiteMonitorShell::DoCheckSystemPauseStatus() - Call GartelixMain to show Resume All Backups option");
                    mGartelixMain.ShowResumeBackupsOption(mSuspendUntilSystemIdle);
                }
            }
        }

        protected override void DoUIShowPauseBackupsOption()
        {
            if (mGartelixMain != null)
            {
                mGartelixMain.ShowPauseBackupsOption();
            }

        }

        protected override void DoUIShowResumeBackupsOption(bool suspendUntilSystemIdle)
        {
            if (mGartelixMain != null)
            {
                mGartelixMain.ShowResumeBackupsOption(suspendUntilSystemIdle);
            }
        }

        protected override void DoUIUpdateAccountInformation()
        {
            base.DoUIUpdateAccountInformation();

            if (mGartelixMain != null)
                mGartelixMain.UpdateAccountInfoMenuOption();
        }

        /// <summary>
        /// Both arguments are ignored; RefreshRegistrationStatus reads the state itself.
        /// </summary>
        protected override void DoUIRefreshRegistrationStatus(bool isRegistered, bool allowUpdates)
        {
            RefreshRegistrationStatus();
        }

        /// <summary>
        /// Registered: register, purchase and trial items are hidden and updates shown. Otherwise
        /// the remaining days, clamped at 0, choose the text: 0 or an expired trial gives the
        /// expired text, 1 the singular word, more the plural. Example: 0 days 20 hours has Days 0
        /// and shows the expired text.
        /// </summary>
        private void RefreshRegistrationStatus()
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            if (mGartelixMain != null)
            {
                if (IsRegistered() && !mBackupRegistered)
                {
                    mBackupRegistered = true;

                    DBG.INFO("BackupLiteMonitorShell::RefreshRegistrationStatus() - Backup is registered, removed Purchase option");
                }

                if (mBackupRegistered)
                {
                    mGartelixMain.ShowRegisterMenuOptions(false);
                    mGartelixMain.ShowPurchaseMenuOptions(false);
                    mGartelixMain.ShowUpdatesMenuOptions(true);
                    mGartelixMain.ShowFreeTrialInfo(false);
                }
                else
                {

                    mGartelixMain.ShowFreeTrialInfo(true);
                    int daysRemaining = TimeBomb.RemainingTime().Days;
                    if (daysRemaining < 0) daysRemaining = 0;
                    //Between 1 and 0, and the calculation are showing days and hours. 
                    //Handles 1 day case (e.g 1 day 0 hours)
                    string days;
                    if (daysRemaining == 0 || TimeBomb.Expired())
                    {
                        mGartelixMain.SetFreeTrialText(String.Format(resourcesFormStringsBackupLite.GetString("FreeTrialExpired.Text"), mProductName));
                    }
                    else
                    {
                        days = resourcesFormStringsBackupLite.GetString("Days.Text");
                        if (daysRemaining == 1)
                        {
                            days = resourcesFormStringsBackupLite.GetString("Day.Text");
                        }
                        mGartelixMain.SetFreeTrialText(String.Format(resourcesFormStringsBackupLite.GetString("FreeTrialRemaining.Text"), daysRemaining, days));
                    }

                    mGartelixMain.ShowRegisterMenuOptions(true);
                    mGartelixMain.ShowPurchaseMenuOptions(true);
                }
            }

        }

        /// <summary>
        /// Requires the window to be open.
        /// </summary>
        protected override IntPtr GetUIHandle()
        {
            return mGartelixMain.Handle;
        }
        #endregion

        #region Detect Drive Methods
        /// <summary>
        /// This is the method that is called after the device detection manager fires an event notifing that a drive
        /// has been removed or inserted into the system.
        /// </summary>
        /// <param name="o">Sender object</param>
        /// <param name="a">Argument that contains event args for this event</param>
        protected override void mDeviceEventWatcher_Notify(object o, DeviceEventArgs a)
        {
            // Base handling runs first, then the unready-source list is updated. With a plan only
            // destination availability is rechecked; without one, an arrival adds the drive only
            // for CD-ROM, removable or network drives, and a removal drops the device and any
            // drive items no longer ready.
            base.mDeviceEventWatcher_Notify(o, a);
            // in DetectDrives() you'll see that we interrogate the system for the advanced devices.
            try
            {
                UpdateSourceDrivesNotReady(a);

                if (mMessageSinkController != null)
                {
                    mGartelixMain.CheckDestinationAvailability();
                }
                else
                {
                    string driveLetter = a.DriveLetter;
                    // The drive is probed from the event's drive letter before its type is
                    // checked.
                    MDriveInfo info = new MDriveInfo(driveLetter);
                    DriveItem driveItem;

                    switch (a.Event)
                    {
                        case DeviceEventArgs.EventType.DBT_DEVICEARRIVAL:
                            if (info.DriveType != MDriveInfo.DeviceType.CDROM &&
                            info.DriveType != MDriveInfo.DeviceType.Removable &&
                            info.DriveType != MDriveInfo.DeviceType.NetworkDrive)
                            {
                                return;
                            }

                            // inserted a removeable drive or a net shared drive.
                            mDetectExternalDeviceManager.DetectNewDevice(info);
                            // The first device whose location matches the drive is added; the
                            // others come through the full list assigned below.
                            foreach (ExternalDeviceProperties extProps in mDetectExternalDeviceManager.GetAllDevices())
                            {
                                // Device locations are drive roots, so they are matched against
                                // the drive name.
                                if (extProps.Location == info.Name)
                                {
                                    mDriveItemManager.AddToAllExternalDeviceProperties(extProps);
                                    break;
                                }
                            }
                            mDetectExternalDeviceManager.ExternalDeviceIsDetected();
                            mDriveItemManager.ExternalDeviceProperties = mDetectExternalDeviceManager.GetAllDevices();

                            driveItem = mDriveItemManager.AddDrive(info);
                            AddNewDrive(driveItem, mDriveItemManager);

                            break;
                        case DeviceEventArgs.EventType.DBT_DEVICEREMOVECOMPLETE:
                            mDetectExternalDeviceManager.RemoveDevice(info);
                            RemoveDrivesNotReady();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupLiteMonitorShell::mDeviceEventWatcher_Notify() - " + ex.ToString());
            }
        }
        
        /// <summary>
        /// Updates the not ready source drives after a drive has been inserted or removed.
        /// </summary>
        /// <param name="args">the device event; its drive letter holds the drive's root path</param>
        private void UpdateSourceDrivesNotReady(DeviceEventArgs args)
        {
            // An arrival removes its root from the list and rescans if the last scan was
            // incomplete. A removal without a plan keeps roots that are both unready in the drive
            // list and among the scan's source roots; with a plan the list is recomputed from
            // mScanDirs. Example: unready drives e:\ and f:\ with unready source e:\ add only e:\.
            // Any subscriber is told afterwards.
            switch (args.Event)
            {
                case DeviceEventArgs.EventType.DBT_DEVICEARRIVAL:
                    string driveLetter = args.DriveLetter;
                    if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
                    {
                        if (mSourceDrivesNotReady.Contains(driveLetter.ToLower()))
                        {
                            mSourceDrivesNotReady.Remove(driveLetter.ToLower());
                        }
                    }

                    if (!mScanningComplete)
                        Rescan();
                    break;
                case DeviceEventArgs.EventType.DBT_DEVICEREMOVECOMPLETE:
                    if (mMessageSinkController == null)
                    {

                        ArrayList drivesNotReady = GetDrivesNotReady();
                        ArrayList sourceDrivesNotReady = GetSourceDrivesNotReady();
                        foreach (string source in sourceDrivesNotReady)
                        {
                            foreach (string notReady in drivesNotReady)
                            {
                                if (notReady.ToLower() == source.ToLower())
                                {
                                    if (!mSourceDrivesNotReady.Contains(notReady.ToLower()))
                                    {
                                        mSourceDrivesNotReady.Add(notReady.ToLower());
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        UpdateSourceDrivesNotReady();
                    }
                    break;
            }

            if (delegateUpdateSourceNotAvailableStatus != null)
            {
                delegateUpdateSourceNotAvailableStatus(mSourceDrivesNotReady);
            }
        }

        /// <summary>
        /// Updates the source drive not ready array with the drive not ready paths that we intend to backup
        /// </summary>
        private void UpdateSourceDrivesNotReady()
        {
            // Adds only; entries leave the list on a drive arrival or when it is cleared on plan
            // removal. A null result from GetSourceDrivesNotReady changes nothing.
            ArrayList sourceDrivesNotReady = GetSourceDrivesNotReady();

            if (sourceDrivesNotReady != null && sourceDrivesNotReady.Count > 0)
            {
                foreach (string notReady in sourceDrivesNotReady)
                {
                    if (mSourceDrivesNotReady != null && !mSourceDrivesNotReady.Contains(notReady.ToLower()))
                    {
                        mSourceDrivesNotReady.Add(notReady.ToLower());
                    }
                }
            }
        }

        private void AddNewDrive(DriveItem di, DriveItemManager drives)
        {
            if (mGartelixMain != null)
            {
                mGartelixMain.AddDrive(di, drives);
            }

        }

        /// <summary>
        /// to get the drives that are not ready from the drive item manager
        /// </summary>
        /// <returns>An arraylist of not ready drives</returns>
        private ArrayList GetDrivesNotReady()
        {
            // Returns the lower-cased names of drive items whose drive is not ready.
            ArrayList drivesNotReady = new ArrayList();
            DriveInfo drive=null;
            foreach (DriveItem s in mDriveItemManager.DriveItems)
            {
                drive = new DriveInfo(s.Drive.Name);
                if (drive != null && !drive.IsReady)
                {
                    drivesNotReady.Add(s.Drive.Name.ToLower());
                }
            }
            return drivesNotReady;
        }


        /// <summary>
        /// Items are collected first and removed afterwards so the DriveItems collection is not
        /// changed while it is enumerated; the window update is queued with BeginInvoke on this
        /// form's thread.
        /// </summary>
        private void RemoveDrivesNotReady()
        {
            ArrayList arrayList = new ArrayList();
            ArrayList drivesToBeRemoved = new ArrayList();
            try
            {
                DriveInfo drive = null;
                foreach (DriveItem s in mDriveItemManager.DriveItems)
                {
                    drive = new DriveInfo(s.Drive.Name);
                    // A root no longer mounted is seen as the drive that holds its folder.
                    if (drive != null && (!drive.IsReady || drive.Name.TrimEnd('/') != s.Drive.Name.TrimEnd('/')))
                    {
                        arrayList.Add(s);
                        drivesToBeRemoved.Add(s);
                    }
                }

                foreach (DriveItem a in arrayList)
                {
                    mDriveItemManager.RemoveDrive(a);
                }

                if (mGartelixMain != null)
                {
                    MethodInvoker f = delegate
                    {
                        mGartelixMain.RemoveDrives(drivesToBeRemoved, mDriveItemManager);
                    };
                    BeginInvoke(f);
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### BackupLiteMonitorShell::RemoveDrivesNotReady() - " + e.ToString());
            }
        }

        /// <summary>
        /// Finds the first item by exact drive name; with no match, null is passed to RemoveDrive,
        /// and errors are logged.
        /// </summary>
        private void RemoveDrive(MDriveInfo info)
        {
            try
            {
                DriveItem item=null;
                foreach (DriveItem s in mDriveItemManager.DriveItems)
                {
                    if (s.Drive.Name == info.Name)
                    {
                        item = s;
                        break;
                    }
                }
                mDriveItemManager.RemoveDrive(item);
            }
            catch (Exception e)
            {
                DBG.ERROR("### BackupLiteMonitorShell::RemoveDrive() - " + e.ToString());
            }
        }

        /// <summary>
        /// Device lists are read before and after ExternalDeviceIsDetected and both passed on,
        /// together with the labelled drives; the flag arguments are passed as they stand. The
        /// manager is replaced on each call.
        /// </summary>
        private void DetectDrives()
        {
            DBG.INFO("BackupLiteMonitorShell::DetectDrives() - Getting all drives");

            //advanced devices check.
            mDetectExternalDeviceManager.CreateDetectExternalDevice(mOEM, Branding.NameType.BackupLite, true);
            mDetectExternalDeviceManager.IsConnected();
            ExternalDeviceProperties[] prePluggedDevice = mDetectExternalDeviceManager.GetAllDevices();
            mDetectExternalDeviceManager.ExternalDeviceIsDetected();
            ExternalDeviceProperties[] currentDevices = mDetectExternalDeviceManager.GetAllDevices();
            ArrayList labelDrives= MDriveInfo.GetDrives(false, true, true, true, true);
            mDriveItemManager = new DriveItemManager(labelDrives, currentDevices, prePluggedDevice, mDetectExternalDeviceManager.GetValidVids());
        }

        #endregion


        #region About Control

        /// <summary>
        /// Same reuse and single-binding pattern as DoAccountInfo.
        /// </summary>
        protected override void DoAbout()
        {
            if (mAboutControl == null || mAboutControl.IsDisposed)
                mAboutControl = new AboutControl();

            ShowMainWindow();
            mAboutControl.ExitClicked -= new AboutControl.AboutControlExitHandler(mGartelixMain.SwanForm_CloseScreenControl);
            mAboutControl.ExitClicked += new AboutControl.AboutControlExitHandler(mGartelixMain.SwanForm_CloseScreenControl);

            mGartelixMain.AddUserControl(mAboutControl, AboutControl.CtrlKey);           
        }

        #endregion

        #region Feedback Control

        /// <summary>
        /// Opens the feedback page in a browser when one is configured, otherwise shows the feedback control.
        /// </summary>
        protected override void DoSendFeedback()
        {   
            // A configured URL opens in the browser and skips the control entirely.
            if (mFeedbackURL != null && mFeedbackURL != String.Empty)
            {
                InternetBrowser.LaunchBrowser(mFeedbackURL);
                return;
            }

            Thread.CurrentThread.CurrentUICulture = ci;
            // The control is rebuilt after CloseFeedbackControl clears it, and its ExitClicked is
            // bound only at creation.
            if (mFeedbackControl == null || mFeedbackControl.IsDisposed)
            {
                mFeedbackControl = new FeedbackControl();
                mFeedbackControl.ExitClicked += new FeedbackControl.FeedbackControlExitHandler(CloseFeedbackControl);
            }

            mGartelixMain.AddUserControl(mFeedbackControl, FeedbackControl.CtrlKey);
            

        }

        /// <summary>
        /// On OK the report is submitted and thanks are shown. If anything throws, the report is
        /// written to a log in the log folder, compressed and renamed, and the user is told its
        /// path and mErrorReportEmail; a failure there shows a log-file error instead. The panel is
        /// then closed and the control dropped.
        /// </summary>
        private void CloseFeedbackControl()
        {
            try
            {
                if (mFeedbackControl.OkClicked)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    //send off our feedback
                    ErrorReport report = mFeedbackControl.Report;
                    DBG.INFO("BackupLiteMonitorShell::DoSendFeedback() - Sending feedback - " + String.Format("Description = {0}", String.IsNullOrEmpty(mFeedbackControl.Report.Description) ? "<none>" : mFeedbackControl.Report.Description));
                    report.Submit();
                    Cursor.Current = Cursors.Default;
                    MsgBox.ShowMsg(null, resourcesFormStringsBackupLite.GetString("MessageBoxCaptionFeedbackThanks.Text"),
                        resourcesFormStringsBackupLite.GetString("MessageBoxTextFeedbackThanks.Text"), MsgBox.MsgIcons.Information, MsgBox.MsgButtons.OK);
                }
            }
            catch (Exception ex)
            {
                //something bad happened -- give them a local log file to mail
                //to us

                DateTime timeNow = DateTime.Now;
                String tempPath = Path.Combine(ConfigManager.Instance.LogDir, "Gartelix");
                // The log name uses the date without zero padding. Example: Gartelix-2024-3-5.log,
                // then Gartelix-2024-3-5.1.log and so on up to .99. If all of those exist, the .99
                // name is used again.
                String newPath = String.Format("{0}-{1}-{2}-{3}.log", tempPath, timeNow.Year, timeNow.Month, timeNow.Day);

                if (File.Exists(newPath))
                {
                    //cycle through names until desired file name not found
                    for (int i = 1; i < 100; i++)
                    {
                        newPath = String.Format("{0}-{1}-{2}-{3}.{4}.log", tempPath, timeNow.Year, timeNow.Month, timeNow.Day, i);
                        if (!File.Exists(newPath))
                            break;
                    }
                }

                try
                {
                    String name = newPath.ToString();

                    StreamWriter sw = File.CreateText(name);
                    try
                    {
                        sw.WriteLine("Feedback Error: " + ex.Message);
                        sw.WriteLine("");
                        sw.WriteLine(mFeedbackControl.Report.ToString());
                        sw.Flush();
                        sw.Close();

                        //compress the file, remove the original. This will happen if they can't send us the file
                        string logFile = String.Empty;
                        // The compressed file is renamed to the log name plus .bzip, replacing an
                        // older one, and the plain log is deleted; if that step fails, the message
                        // still names the .bzip path.
                        string processedName = Tanagra.Utility.Kompressor.CompressFile(name);
                        try
                        {
                            logFile = name + ".bzip";
                            if (File.Exists(logFile)) File.Delete(logFile);
                            File.Move(processedName, logFile);
                            File.Delete(name);
                        }
                        catch { }

                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(String.Format(resourcesFormStringsBackupLite.GetString("FeedbackProblem.Text"),
                            logFile, ("\n\n"), mErrorReportEmail));

                        DBG.INFO("BackupLiteMonitorShell::DoSendFeedback() - Error sending feedback - zipped log file name = " + logFile + " - " + ex.ToString());

                        MsgBox.ShowMsg(null, resourcesFormStringsBackupLite.GetString("MessageBoxFeedbackProblemCaption.Text"),
                            sb.ToString(), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                    }
                    finally
                    {
                        if (sw != null)
                            sw.Dispose();
                    }

                }
                catch (Exception ex2)
                {
                    MsgBox.ShowMsg(null, resourcesFormStringsBackupLite.GetString("MessageBoxLogfileProblemCaption.Text"),
                        String.Format(resourcesFormStringsBackupLite.GetString("MessageBoxLogfileProblem.Text"), ex2.Message), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                }
            }
            mGartelixMain.SwanForm_CloseScreenControl();
            mFeedbackControl = null;
        }

        #endregion

        /// <summary>
        /// The verify menu text from the SwanForm resources is inserted into the message. OK shuts
        /// the window down before the shell; Cancel sets ShuttingDown back to false.
        /// </summary>
        public override void ConfirmExit()
        {
            ResourceManager resourcesForm = new ResourceManager("Gartelix.Client.BackupLite.SwanCustomForms.SwanForm",
                Assembly.GetExecutingAssembly());

            string message = resourcesForm.GetString("mVerifyAllBackupsMenuItem.Text");
            DialogResult result = MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("ConfirmExitCaption.Text"), mProductName),
                String.Format(resourcesFormStrings.GetString("ConfirmExitMessage.Text"), mProductName, ("\n\n"), message),
                MsgBox.MsgIcons.Question, MsgBox.MsgButtons.OK, MsgBox.MsgButtons.Cancel);

            if (result == DialogResult.OK)
            {
                DBG.INFO("MonitorShellBase::ConfirmExit() - Exit Menu item selected.  Exiting...");

                if (mGartelixMain != null)
                {
                    mGartelixMain.DoShutdown();
                }

                DoShutdown();
            }
            else
            {
                ShuttingDown = false;
            }
        }

        /// <summary>
        /// Stops the timers and threads and releases the forms, icons and engine controller.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Timers are disabled and stopped, wait handles closed, the countdown thread aborted
            // if alive, icons and alert forms disposed, then the engine controller and service,
            // with the base class last. Timers created with components are also disposed by
            // components.Dispose when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (mUpdateTimer != null)
            {
                mUpdateTimer.Enabled = false;
                mUpdateTimer.Stop();
            }

            if (mExitTimer != null)
            {
                mExitTimer.Enabled = false;
                mExitTimer.Stop();
            }

            if (mDailySummaryTimer != null)
            {
                mDailySummaryTimer.Enabled = false;
                mDailySummaryTimer.Stop();
            }

            if (mDailyMidnightTimer != null)
            {
                mDailyMidnightTimer.Enabled = false;
                mDailyMidnightTimer.Stop();
            }

            if (mExpireTimer != null)
            {
                mExpireTimer.Enabled = false;
                mExpireTimer.Stop();
            }

            if (mStartupTimer != null)
            {
                mStartupTimer.Enabled = false;
                mStartupTimer.Stop();
            }

            if (mIconAnimator != null)
            {
                mIconAnimator.Enabled = false;
                mIconAnimator.Stop();
                mIconAnimator.Dispose();
            }

            if (mPlanInformationUpdateWaitHandler != null)
            {
                mPlanInformationUpdateWaitHandler.Close();
            }

            if (mLoadGartelixServerUrlsWaitHandler != null)
            {
                mLoadGartelixServerUrlsWaitHandler.Close();
            }


            if (mBeginScanningCountThread != null)
            {
                if (mBeginScanningCountThread.IsAlive)
                {
                    mBeginScanningCountThread.Abort();
                }
            }
            
            if (mNotifyIcon != null)
                mNotifyIcon.Dispose();

            if (mSysTrayIcons != null)
            {
                foreach (Icon icon in mSysTrayIcons)
                {
                    icon.Dispose();
                }
            }

            if (mShowFileStatusAlert != null)
                mShowFileStatusAlert.Dispose();

            if (mShowDailySummaryAlert != null)
                mShowDailySummaryAlert.Dispose();

            if (mExpireAlertForm != null)
                mExpireAlertForm.Dispose();

            if (mSpecialOfferForm != null)
                mSpecialOfferForm.Dispose();

            // The controller is fetched again from the facade and disposed only if it implements
            // IDisposable.
            IDisposable idisp = BackupLiteShell.Instance.Facade.GetEngineController() as IDisposable;

            if (idisp != null)
            {
                idisp.Dispose();
            }

            if (mBMUService != null)
                mBMUService.Dispose();
            
            base.Dispose(disposing);        
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the tray menu and timers; ApplyResources reads texts for the UI culture set in
        /// the constructor. Menu order follows the Index values 0 to 13. Intervals are in
        /// milliseconds: 86400000 is 24 hours for the daily summary, midnight and expire timers,
        /// 30000 is 30 seconds for startup, and 1000 is one second for exit and system idle.
        /// mUpdateTimer gets no interval or handler here, mExpireTimer no handler, and the Load
        /// handler is attached last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupLiteMonitorShell));
            this.mMenu = new System.Windows.Forms.ContextMenu();
            this.mAboutMenuItem = new System.Windows.Forms.MenuItem();
            this.mAccountInfoMenuItem = new System.Windows.Forms.MenuItem();
            this.mSignInMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mRestoreFilesMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.mShowAlertsMenuItem = new System.Windows.Forms.MenuItem();
            this.mShowFileStatusMenuItem = new System.Windows.Forms.MenuItem();
            this.mShowDailySummaryMenuItem = new System.Windows.Forms.MenuItem();
            this.mAutoDeleteMenuItem = new System.Windows.Forms.MenuItem();
            this.mSuspendBackupsMenuItem = new System.Windows.Forms.MenuItem();
            this.mSystemIdleMenuItem = new System.Windows.Forms.MenuItem();
            this.mResumeManuallyMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mSendLogFilesMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mOpenManagerMenuItem = new System.Windows.Forms.MenuItem();
            this.mExitMenuItem = new System.Windows.Forms.MenuItem();
            this.mSysTrayIconImageList = new System.Windows.Forms.ImageList(this.components);
            this.mUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.mExitTimer = new System.Windows.Forms.Timer(this.components);
            this.mDailySummaryTimer = new System.Windows.Forms.Timer(this.components);
            this.mStartupTimer = new System.Windows.Forms.Timer(this.components);
            this.mDailyMidnightTimer = new System.Windows.Forms.Timer(this.components);
            this.mExpireTimer = new System.Windows.Forms.Timer(this.components);
            this.mSystemIdleTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mMenu
            // 
            this.mMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mAboutMenuItem,
            this.mAccountInfoMenuItem,
            this.mSignInMenuItem,
            this.menuItem1,
            this.mRestoreFilesMenuItem,
            this.menuItem9,
            this.mShowAlertsMenuItem,
            this.mAutoDeleteMenuItem,
            this.mSuspendBackupsMenuItem,
            this.menuItem3,
            this.mSendLogFilesMenuItem,
            this.menuItem2,
            this.mOpenManagerMenuItem,
            this.mExitMenuItem});
            // 
            // mAboutMenuItem
            // 
            this.mAboutMenuItem.Index = 0;
            resources.ApplyResources(this.mAboutMenuItem, "mAboutMenuItem");
            this.mAboutMenuItem.Click += new System.EventHandler(this.mAboutMenuItem_Click);
            // 
            // mAccountInfoMenuItem
            // 
            this.mAccountInfoMenuItem.Index = 1;
            resources.ApplyResources(this.mAccountInfoMenuItem, "mAccountInfoMenuItem");
            this.mAccountInfoMenuItem.Click += new System.EventHandler(this.mAccountInfoMenuItem_Click);
            // 
            // mSignInMenuItem
            // 
            this.mSignInMenuItem.Index = 2;
            resources.ApplyResources(this.mSignInMenuItem, "mSignInMenuItem");
            this.mSignInMenuItem.Click += new System.EventHandler(this.mSignInMenuItem_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // mRestoreFilesMenuItem
            // 
            this.mRestoreFilesMenuItem.Index = 4;
            resources.ApplyResources(this.mRestoreFilesMenuItem, "mRestoreFilesMenuItem");
            this.mRestoreFilesMenuItem.Click += new System.EventHandler(this.mRestoreFilesMenuItem_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 5;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            // 
            // mShowAlertsMenuItem
            // 
            this.mShowAlertsMenuItem.Index = 6;
            this.mShowAlertsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mShowFileStatusMenuItem,
            this.mShowDailySummaryMenuItem});
            resources.ApplyResources(this.mShowAlertsMenuItem, "mShowAlertsMenuItem");
            // 
            // mShowFileStatusMenuItem
            // 
            this.mShowFileStatusMenuItem.Index = 0;
            resources.ApplyResources(this.mShowFileStatusMenuItem, "mShowFileStatusMenuItem");
            this.mShowFileStatusMenuItem.Click += new System.EventHandler(this.mShowFileStatusMenuItem_Click);
            // 
            // mShowDailySummaryMenuItem
            // 
            this.mShowDailySummaryMenuItem.Checked = true;
            this.mShowDailySummaryMenuItem.Index = 1;
            resources.ApplyResources(this.mShowDailySummaryMenuItem, "mShowDailySummaryMenuItem");
            this.mShowDailySummaryMenuItem.Click += new System.EventHandler(this.mShowDailySummaryMenuItem_Click);
            // 
            // mAutoDeleteMenuItem
            // 
            this.mAutoDeleteMenuItem.Index = 7;
            resources.ApplyResources(this.mAutoDeleteMenuItem, "mAutoDeleteMenuItem");
            this.mAutoDeleteMenuItem.Click += new System.EventHandler(this.mAutoDeleteMenuItem_Click);
            // 
            // mSuspendBackupsMenuItem
            // 
            this.mSuspendBackupsMenuItem.Index = 8;
            this.mSuspendBackupsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mSystemIdleMenuItem,
            this.mResumeManuallyMenuItem});
            resources.ApplyResources(this.mSuspendBackupsMenuItem, "mSuspendBackupsMenuItem");
            this.mSuspendBackupsMenuItem.Click += new System.EventHandler(this.mSuspendBackupsMenuItem_Click);
            // 
            // mSystemIdleMenuItem
            // 
            this.mSystemIdleMenuItem.Index = 0;
            resources.ApplyResources(this.mSystemIdleMenuItem, "mSystemIdleMenuItem");
            this.mSystemIdleMenuItem.Click += new System.EventHandler(this.mSystemIdleMenuItem_Click);
            // 
            // mResumeManuallyMenuItem
            // 
            this.mResumeManuallyMenuItem.Index = 1;
            resources.ApplyResources(this.mResumeManuallyMenuItem, "mResumeManuallyMenuItem");
            this.mResumeManuallyMenuItem.Click += new System.EventHandler(this.mResumeManuallyMenuItem_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 9;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // mSendLogFilesMenuItem
            // 
            this.mSendLogFilesMenuItem.Index = 10;
            resources.ApplyResources(this.mSendLogFilesMenuItem, "mSendLogFilesMenuItem");
            this.mSendLogFilesMenuItem.Click += new System.EventHandler(this.mSendLogFilesMenuItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 11;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // mOpenManagerMenuItem
            // 
            this.mOpenManagerMenuItem.DefaultItem = true;
            this.mOpenManagerMenuItem.Index = 12;
            resources.ApplyResources(this.mOpenManagerMenuItem, "mOpenManagerMenuItem");
            this.mOpenManagerMenuItem.Click += new System.EventHandler(this.mOpenManagerMenuItem_Click);
            // 
            // mExitMenuItem
            // 
            this.mExitMenuItem.Index = 13;
            resources.ApplyResources(this.mExitMenuItem, "mExitMenuItem");
            this.mExitMenuItem.Click += new System.EventHandler(this.mExitMenuItem_Click);
            // 
            // mSysTrayIconImageList
            // 
            this.mSysTrayIconImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.mSysTrayIconImageList, "mSysTrayIconImageList");
            this.mSysTrayIconImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mExitTimer
            // 
            this.mExitTimer.Interval = 1000;
            this.mExitTimer.Tick += new System.EventHandler(this.mExitTimer_Tick);
            // 
            // mDailySummaryTimer
            // 
            this.mDailySummaryTimer.Interval = 86400000;
            this.mDailySummaryTimer.Tick += new System.EventHandler(this.mDailySummaryTimer_Tick);
            // 
            // mStartupTimer
            // 
            this.mStartupTimer.Interval = 30000;
            this.mStartupTimer.Tick += new System.EventHandler(this.mStartupTimer_Tick);
            // 
            // mDailyMidnightTimer
            // 
            this.mDailyMidnightTimer.Interval = 86400000;
            this.mDailyMidnightTimer.Tick += new System.EventHandler(this.mDailyMidnightTimer_Tick);
            // 
            // mExpireTimer
            // 
            this.mExpireTimer.Interval = 86400000;
            // 
            // mSystemIdleTimer
            // 
            this.mSystemIdleTimer.Interval = 1000;
            this.mSystemIdleTimer.Tick += new System.EventHandler(this.mSystemIdleTimer_Tick);
            // 
            // BackupLiteMonitorShell
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BackupLiteMonitorShell";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
            this.Load += new System.EventHandler(BackupLiteMonitorShell_Load);

        }

        #endregion       
    }
}
