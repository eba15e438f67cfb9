/*
 * Acts as the invisible tray-resident form that a derived shell drives through its start-up steps.
 * Names and options are read first, then registration and trial checks set mProductKey and
 * bShowEvalForm, and the tray icon and menu are built. After that, timers and background threads
 * keep the tray tip, account items, alerts and device list current. Engine state arrives by
 * polling mEngineController every two seconds and through each plan's sink events, which are
 * routed to abstract handlers. Menu clicks map to actions that pause, resume, save alert choices
 * or open pages. Exit takes two steps: DoShutdown stops the timers, and the exit timer's tick
 * calls Application.Exit.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;

using Gartelix.Client.DriveDetection;
using Gartelix.Client.UI;
using Gartelix.Client.UI.Alerts;
using Gartelix.Client.UI.ErrorHandlerForms;
using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;

namespace Gartelix.Client
{
    /// <summary>
    /// The hidden tray monitor every client shell derives from: it runs the start-up steps (branding,
    /// registration, trial, settings, tray icon, engine), owns the tray menu and its timers, pauses
    /// and resumes the engine, shows the file-status and daily-summary alerts, and hands the
    /// sign-in, registration and error handlers to the main window.
    /// </summary>
    public abstract class MonitorShellBase : Form
    {
        #region Members

        /// <summary>
        /// Strings shared by the shells ("Gartelix.Client.FormStrings2").
        /// </summary>
        protected ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.FormStrings2", Assembly.GetExecutingAssembly());

        protected CultureInfo ci;
        protected ArgumentsParser mCmd;
        protected bool mNoUIFlag;

        /// <summary>
        /// Null until the derived shell attaches an engine. Every use in this class checks for null
        /// first, and UpdateStatus then treats the engine as idle.
        /// </summary>
        protected IEngineController mEngineController;
        /// <summary>
        /// Overwritten by each AddMessageSinkController call, so it refers to the plan added last.
        /// The error-log dialog opens on this one.
        /// </summary>
        protected IMessageSinkController mMessageSinkController;
        /// <summary>
        /// Only incremented, once per non-null sink added.
        /// </summary>
        protected int mTotalBackupCount;
        protected bool bNoExistingBackupPlans = true;
        protected BMUService mBMUService;
        protected DetectExternalDeviceManager mDetectExternalDeviceManager = new DetectExternalDeviceManager();

        protected string mProductName = String.Empty;
        protected string mCompanyName = String.Empty;
        protected string mOEM = String.Empty;
        protected string mProductKey = String.Empty;
        protected string mFeedbackURL = String.Empty;
        protected string mErrorReportEmail = String.Empty;
        protected bool mAllowUpdates = true;
        protected bool mShowAccountPrompt;
        protected bool mShowAccountPromptForFreeTrialsOnly;
        protected bool bConfigShowEval = true;
        protected bool bShowEvalForm;
        protected bool bSpecialOffer;
        protected bool bDestWasAvail;
        protected bool mFirstTimeConfig = true;
        protected bool mSuspendUntilSystemIdle;

        /// <summary>
        /// Written by UserActivityFilter on each key or mouse message this application receives.
        /// </summary>
        protected DateTime mLastUserActivity = DateTime.Now;
        /// <summary>
        /// Replaced in LoadSettings from the BackOffInterval setting. An unparsable value leaves 0,
        /// since TryParse zeroes its out argument.
        /// </summary>
        protected int mBackOffInterval = 300;

        /// <summary>
        /// Opened when the user clicks a tray balloon. While it is empty, a balloon click does
        /// nothing.
        /// </summary>
        protected string mLastGoUrl = String.Empty;
        protected Guid mGoUrlId = Guid.NewGuid();
        protected NotifyIconEx mNotifyIcon;
        /// <summary>
        /// Empty until InitializeSysTrayIcon runs, so every use checks the length before indexing.
        /// Frame 0 is the resting icon; the others are the animation frames.
        /// </summary>
        protected Icon[] mSysTrayIcons = new Icon[0];
        protected System.Windows.Forms.Timer mIconAnimator;
        /// <summary>
        /// Holds ShowFileStatusMessage as an Action&lt;string&gt; once SetUpMessageDelegates has
        /// run. Because that method is private, derived shells can only reach it through this
        /// delegate.
        /// </summary>
        protected Delegate mDelegateFileStatusMessage;

        /// <summary>
        /// 0 when nothing is open, mAboutSelected while About is shown, and mPurchaseSelected
        /// during DoPurchase. ResetOpenModalForm and DoPurchase set it back to 0.
        /// </summary>
        protected int mSelectedItem;
        protected readonly int mAboutSelected = 1;
        protected readonly int mPurchaseSelected = 2;
        protected Form mAbout;
        protected Form mOpenModalForm;

        protected ExpireAlertForm mExpireAlertForm;
        protected Form mSpecialOfferForm;
        protected DesktopAlertForm mShowFileStatusAlert;
        protected SummaryAlertForm mShowDailySummaryAlert;

        /// <summary>
        /// The hourly refresh loop waits on this handle. A single Set makes the wait return true
        /// and ends the loop.
        /// </summary>
        protected EventWaitHandle mPlanInformationUpdateWaitHandler;
        /// <summary>
        /// Set by the URL thread after mPurchaseUrl and mHelpUrl are read. DoViewHelp waits on it
        /// for up to five seconds.
        /// </summary>
        protected EventWaitHandle mLoadGartelixServerUrlsWaitHandler;
        protected Thread mBeginScanningCountThread;

        protected bool mMainFormLoaded;
        protected bool mPreparingToScan;
        protected bool mScanningComplete;
        protected bool mScanningProgress;
        protected ArrayList mScanDirs = new ArrayList();
        protected Hashtable mFileTypeCollection = new Hashtable();
        protected Hashtable mFileTypeTally = new Hashtable();

        /// <summary>
        /// Window message ids for quit and open, which the derived shell sets in
        /// RegisterQuitMessage. While they are still 0, WndProc never matches them.
        /// </summary>
        protected int sQuitGartelixMessage;
        protected int sOpenGartelixMessage;

        /// <summary>
        /// Designer parts, made by the derived shell's InitializeComponent.
        /// </summary>
        protected ContextMenu mMenu;
        /// <summary>
        /// None of these menu items is created here; the derived shell must create them before the
        /// start-up and menu methods that use them run. mSystemIdleMenuItem and
        /// mResumeManuallyMenuItem are the two sub-items of mSuspendBackupsMenuItem that Suspend
        /// removes and DoResumeBackups puts back.
        /// </summary>
        protected MenuItem mAboutMenuItem, mAccountInfoMenuItem, mSignInMenuItem, menuItem1, mRestoreFilesMenuItem, menuItem9,
            mShowAlertsMenuItem, mShowFileStatusMenuItem, mShowDailySummaryMenuItem, mAutoDeleteMenuItem, mSuspendBackupsMenuItem,
            mSystemIdleMenuItem, mResumeManuallyMenuItem, menuItem3, mSendLogFilesMenuItem, menuItem2, mOpenManagerMenuItem, mExitMenuItem;
        protected ImageList mSysTrayIconImageList;
        /// <summary>
        /// Each of these timers is also created by the derived shell. The handlers named after them
        /// below stop or restart them, and mExitTimer's tick is what ends the program.
        /// </summary>
        protected System.Windows.Forms.Timer mUpdateTimer, mExitTimer, mDailySummaryTimer, mStartupTimer, mDailyMidnightTimer,
            mExpireTimer, mSystemIdleTimer;

        /// <summary>
        /// The drive roots seen at the last device-watch tick. Each tick compares the current list
        /// with this one to find arrivals and removals.
        /// </summary>
        private ArrayList mMountList;
        private System.Windows.Forms.Timer mDeviceWatchTimer;
        /// <summary>
        /// Counts animation ticks. The modulo in the animator turns the count into a frame index.
        /// </summary>
        private int mIconFrame;

        #endregion

        #region Properties

        public ShowSplashForm ShowSplashForm { get; set; }
        public CloseSplashForm CloseSplashForm { get; set; }
        public NotifyStatusHandler OnSetStatusToSplashWindow { get; set; }
        public NotifyPercentageHandler OnSetPercentageToSplashWindow { get; set; }

        /// <summary>
        /// True from the moment the user asks to exit.
        /// </summary>
        public bool ShuttingDown { get; set; }

        /// <summary>
        /// The tray icon.
        /// </summary>
        protected NotifyIconEx NotifyIcon
        {
            get { return mNotifyIcon; }
        }

        #endregion

        #region Abstracts

        public abstract string AbstractProperty { get; set; }
        /// <summary>
        /// Implemented by the derived shell. The handlers below are the ones
        /// AddMessageSinkController wires to each plan's events. CalculateBackOffTime returns the
        /// moment after which mSystemIdleTimer_Tick resumes backups.
        /// </summary>
        protected abstract void AttachToController();
        protected abstract void MessageSinkController_OnProcessingBegin(object sender, ProcessingEventArgs args);
        protected abstract void MessageSinkController_OnProcessingProgress(object sender, ProcessingProgressEventArgs args);
        protected abstract void MessageSinkController_OnProcessingFinish(object sender, ProcessingEventArgs args);
        protected abstract void MessageSinkController_OnStatusChanged(object sender, EngineControllerStatusChangedEventArgs args);
        protected abstract void MessageSinkController_OnNotifyUser(object sender, NotifyUserEventArgs args);
        protected abstract void msc_OnError(EventArgs msg);
        protected abstract void msc_OnNotifyDestinationStatus(object sender, NotifyDestinationStatusEventArgs args);
        protected abstract void DoCloseMainWindowFromBalloon();
        protected abstract DateTime CalculateBackOffTime();
        protected abstract void UpdateMenuOptions();
        public abstract void ShowMainWindow();
        protected abstract void CheckAccount(bool showOnlinePage);
        public abstract void DoRestoreFiles();
        public abstract void DoReactivate();
        protected abstract DialogResult ShowMessage(string title, string text, MsgBox.MsgIcons icons, MsgBox.MsgButtons okButton);
        protected abstract DialogResult ShowMessage(string title, string text, MsgBox.MsgIcons icons, MsgBox.MsgButtons okButton, MsgBox.MsgButtons cancelButton);
        protected abstract void UIUpdateAutoDeleteCheck(bool isChecked);
        public abstract void SetMainMenuSettingsOptions();
        protected abstract void DoUIRefreshRegistrationStatus(bool isRegistered, bool allowUpdates);
        protected abstract void DoUIShowPauseBackupsOption();
        protected abstract void DoUIShowResumeBackupsOption(bool suspendUntilSystemIdle);
        protected abstract bool IsUIDisplayed();
        protected abstract void RegisterQuitMessage();
        protected abstract IntPtr GetUIHandle();
        protected abstract void DisplayExpirationNotice();

        #endregion

        #region Start-up

        /// <summary>
        /// The monitor is a window nobody sees: no task bar button, no frame, fully transparent and
        /// off the screen (where transparency is not drawn). A second start of the program opens
        /// the main window of this one.
        /// </summary>
        protected void SetMonitorShellWindow()
        {
            Text = mProductName;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(-32000, -32000);
            Opacity = 0;
            // Unhooked on dispose, because the static event would otherwise keep calling into a
            // disposed shell.
            SingleInstance.Raised += OtherInstanceStarted;
            Disposed += delegate { SingleInstance.Raised -= OtherInstanceStarted; };
        }

        private void OtherInstanceStarted(object sender, EventArgs e)
        {
            // BeginInvoke moves ShowMainWindow onto the UI thread and needs a window handle, so a
            // signal that arrives before the handle exists is ignored.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(ShowMainWindow));
        }

        /// <summary>
        /// Product and company names from Branding.xml; the OEM from the product info of the user
        /// settings, where the controls read it; feedback and support addresses and the prompt options
        /// from config\BackMeUp.xml.
        /// </summary>
        protected void DoBranding()
        {
            mProductName = Branding.Instance.GetName(Branding.NameType.ProductName);
            mCompanyName = Branding.Instance.GetName(Branding.NameType.Company);
            // The OEM comes from the user settings file, while the remaining values come from
            // BackMeUp.xml.
            mOEM = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.UserSettings, ConfigManager.Section.ProductInfo.ToString(), ConfigManager.Key.OEM.ToString(), String.Empty);
            mFeedbackURL = BackMeUp("Branding", "FeedbackURL", String.Empty);
            mErrorReportEmail = BackMeUp("Branding", "ErrorReportEmail", String.Empty);
            // Convert.ToBoolean accepts only "True" or "False" in any letter case. Any other
            // stored text throws FormatException here.
            bConfigShowEval = Convert.ToBoolean(BackMeUp("Behavior", "ShowEvalForm", bool.TrueString));
            mShowAccountPrompt = Convert.ToBoolean(BackMeUp("Behavior", "ShowAccountPrompt", bool.FalseString));
            mShowAccountPromptForFreeTrialsOnly = Convert.ToBoolean(BackMeUp("Behavior", "ShowAccountPromptForFreeTrialsOnly", bool.FalseString));
            mAllowUpdates = Convert.ToBoolean(BackMeUp("Behavior", "AllowUpdates", bool.TrueString));
        }

        /// <summary>
        /// Remembers where the program runs from and when it was first started.
        /// </summary>
        protected void SetRegistry()
        {
            // Rewritten on every start, so the value follows the program if it is moved.
            RegistryConfigInfo.Instance.SetValue("InstallDir", Application.StartupPath);
            // Only the first start writes FirstRun. The invariant culture keeps the stored text
            // independent of the user's regional date format.
            if (RegistryConfigInfo.Instance.GetValue("FirstRun", null) == null)
                RegistryConfigInfo.Instance.SetValue("FirstRun", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the stored product key; it counts only while the licence server accepts it, so
        /// without one, or with one the server refuses, the copy is unregistered.
        /// </summary>
        protected bool CheckRegistration()
        {
            // A null stored key is treated as empty. A key the server refuses clears mProductKey,
            // so the copy counts as unregistered even though the key stays stored.
            string key = ConfigManager.Instance.ProductKey ?? String.Empty;
            mProductKey = HttpConnect.IsKeyAccepted(key) ? key : String.Empty;
            DBG.INFO("MonitorShellBase::CheckRegistration() - Registered = " + IsRegistered());
            return IsRegistered();
        }

        protected bool IsRegistered()
        {
            // Being registered means nothing more than a non-empty mProductKey. Only
            // CheckRegistration and SendProductKey set it, after asking the licence server.
            return !String.IsNullOrEmpty(mProductKey);
        }

        /// <summary>
        /// Tells the licence server once that a trial has started.
        /// </summary>
        protected void CheckTrialRegistrationSent()
        {
            // Any non-empty marker means the trial was already reported. Only an "accepted" answer
            // writes the marker, so a failed or refused request is tried again on the next call.
            if (!String.IsNullOrEmpty((string)RegistryConfigInfo.Instance.GetValue("TrialRegistrationSent", String.Empty)))
                return;
            if (HttpConnect.AskServer("LicenceServer", "trial=" + Uri.EscapeDataString(Environment.MachineName)) == "accepted")
                RegistryConfigInfo.Instance.SetValue("TrialRegistrationSent", bool.TrueString);
        }

        /// <summary>
        /// An unregistered copy shows the evaluation form when the main window opens.
        /// </summary>
        protected void CheckTimeBomb()
        {
            // Relies on CheckRegistration having set mProductKey first. The expiry itself is only
            // logged here; NotifyIfExpired is what acts on it.
            bShowEvalForm = !IsRegistered();
            DBG.INFO("MonitorShellBase::CheckTimeBomb() - Expired = " + TimeBomb.Expired());
        }

        protected void NotifyIfExpired()
        {
            // All three conditions must hold: the copy is unregistered, the trial has expired, and
            // the user has not hidden the alert through DoDontShowExpirationAlert.
            if (!IsRegistered() && TimeBomb.Expired()
                && !Convert.ToBoolean((string)RegistryConfigInfo.Instance.GetValue("DontShowExpirationAlert", bool.FalseString)))
                DisplayExpirationNotice();
        }

        protected virtual void LoadSettings()
        {
            // The default "300" applies when no value is stored. Text that is not an integer
            // leaves mBackOffInterval at 0.
            Int32.TryParse(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, "Behavior", "BackOffInterval", "300"), out mBackOffInterval);
            // FirstTimeConfig defaults to true. A stored value that is not a boolean throws
            // FormatException.
            mFirstTimeConfig = Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Session, "Setting", "FirstTimeConfig", bool.TrueString));
        }

        /// <summary>
        /// Asks the account server whether updates are offered to this account.
        /// </summary>
        protected void LoadSettingsFromServer()
        {
            // A null user name is sent as empty. Any answer other than "noupdates", including no
            // answer, leaves mAllowUpdates as DoBranding set it.
            string answer = HttpConnect.AskServer("AccountServer", "options=" + Uri.EscapeDataString(ConfigManager.Instance.UserName ?? String.Empty));
            if (answer == "noupdates")
                mAllowUpdates = false;
        }

        /// <summary>
        /// Puts the saved alert choices on the tray menu.
        /// </summary>
        protected void InitializeSettingsOptions()
        {
            // Each item's current check state is passed as the default for its stored setting.
            mShowFileStatusMenuItem.Checked = UserSetting("ShowFileStatus", mShowFileStatusMenuItem.Checked);
            mShowDailySummaryMenuItem.Checked = UserSetting("ShowDailySummary", mShowDailySummaryMenuItem.Checked);
            mAutoDeleteMenuItem.Checked = UserSetting("AutoDelete", mAutoDeleteMenuItem.Checked);
        }

        /// <summary>
        /// Cuts the icon strip of the designer's image list into the tray icon frames and shows the
        /// first one with the tray menu.
        /// </summary>
        protected void InitializeSysTrayIcon()
        {
            // One icon is made per image-list entry; GetHicon gives each bitmap a native icon
            // handle.
            mSysTrayIcons = new Icon[mSysTrayIconImageList.Images.Count];
            for (int i = 0; i < mSysTrayIcons.Length; i++)
                mSysTrayIcons[i] = Icon.FromHandle(((Bitmap)mSysTrayIconImageList.Images[i]).GetHicon());

            mNotifyIcon = new NotifyIconEx();
            mNotifyIcon.Text = mProductName;
            mNotifyIcon.ContextMenu = mMenu;
            // With an empty image list, the tray icon gets no image.
            if (mSysTrayIcons.Length > 0)
                mNotifyIcon.Icon = mSysTrayIcons[0];
            mNotifyIcon.DoubleClick += delegate { ShowMainWindow(); };
            // Clicking a balloon opens the page stored last in mLastGoUrl, if there is one.
            mNotifyIcon.BalloonClick += delegate
            {
                if (!String.IsNullOrEmpty(mLastGoUrl))
                    InternetBrowser.LaunchBrowser(mLastGoUrl);
            };
            mNotifyIcon.Visible = true;

            mIconAnimator = new System.Windows.Forms.Timer();
            // The timer is created stopped, and UpdateStatus switches it on and off. Each 250 ms
            // tick steps through frames 1 to n-1 and skips the resting frame 0. With 4 icons the
            // sequence is 1, 2, 3, 1, 2, and so on. With one icon or none, nothing changes.
            mIconAnimator.Interval = 250;
            mIconAnimator.Tick += delegate
            {
                if (mSysTrayIcons.Length > 1)
                    mNotifyIcon.Icon = mSysTrayIcons[1 + (mIconFrame++ % (mSysTrayIcons.Length - 1))];
            };
        }

        /// <summary>
        /// Engine events come back over remoting, so a channel must be open; the client shell opens
        /// one, otherwise one is opened here.
        /// </summary>
        protected void InitializeRemoting()
        {
            // Any channel already registered in this process counts, so a channel opened by the
            // client shell, or a second call here, returns at this point.
            if (ChannelServices.RegisteredChannels.Length > 0)
                return;
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            // TypeFilterLevel.Low limits which types the server-side binary formatter will
            // deserialize from incoming calls.
            server.TypeFilterLevel = TypeFilterLevel.Low;
            Hashtable properties = new Hashtable();
            // The IPC port name comes from the "Remoting Name" app setting. A missing setting
            // gives null.
            properties["portName"] = ConfigurationManager.AppSettings["Remoting Name"];
            ChannelServices.RegisterChannel(new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), server), false);
            DBG.INFO("MonitorShellBase::InitializeRemoting() - Opened channel " + properties["portName"]);
        }

        protected void SetUpMessageDelegates()
        {
            // Wraps the private method so that code outside this class can invoke it through
            // mDelegateFileStatusMessage.
            mDelegateFileStatusMessage = new Action<string>(ShowFileStatusMessage);
        }

        protected void RegisterStatusUpdater()
        {
            // Polls every 2000 ms. Windows Forms timers tick on the UI thread, so UpdateStatus can
            // change the tray icon directly.
            mUpdateTimer.Interval = 2000;
            mUpdateTimer.Tick += delegate { UpdateStatus(); };
            mUpdateTimer.Start();
        }

        /// <summary>
        /// The tray icon and tip show the state of the engine: idle, backing up (animated), paused.
        /// </summary>
        protected void UpdateStatus()
        {
            // Nothing is shown before InitializeSysTrayIcon has created the icon.
            if (mNotifyIcon == null)
                return;
            StatusCode status = StatusCode.idle;
            // A failing engine call is logged, and the status stays idle, so the tray shows the
            // product name and the resting icon.
            try
            {
                if (mEngineController != null)
                    status = mEngineController.GetStatus();
            }
            catch (Exception ex)
            {
                DBG.ERROR("### MonitorShellBase::UpdateStatus() - " + ex.Message);
            }

            string tip = mProductName;
            // Paused is tested first. A status carrying both flags therefore shows the suspended
            // tip, while the icon still animates, because busy tests backing_up alone.
            if ((status & StatusCode.paused) == StatusCode.paused)
                tip = resourcesFormStrings.GetString("AppSuspended.Text");
            else if ((status & StatusCode.backing_up) == StatusCode.backing_up)
                tip = resourcesFormStrings.GetString("BackupInProgress.Text");
            // Trims the tip to at most 63 characters; a 70-character tip keeps its first 63.
            mNotifyIcon.Text = tip.Length > 63 ? tip.Substring(0, 63) : tip;

            bool busy = (status & StatusCode.backing_up) == StatusCode.backing_up;
            // Only a change of state touches the timer. When animation stops, frame 0 is put back
            // so the icon does not stay on an animation frame.
            if (busy != mIconAnimator.Enabled)
            {
                mIconAnimator.Enabled = busy;
                if (!busy && mSysTrayIcons.Length > 0)
                    mNotifyIcon.Icon = mSysTrayIcons[0];
            }
        }

        /// <summary>
        /// Fetches the purchase and help addresses in the background; the handle is set when done.
        /// </summary>
        protected void StartLoadGartelixServerUtilitiesThread()
        {
            // Created unset before the thread starts, so DoViewHelp can wait on it straight away.
            mLoadGartelixServerUrlsWaitHandler = new ManualResetEvent(false);
            Thread thread = new Thread(delegate ()
            {
                mPurchaseUrl = BackMeUp("Servers", "PurchaseUrl", String.Empty);
                mHelpUrl = BackMeUp("Servers", "HelpUrl", String.Empty);
                // If the handle has already been disposed, Set throws ObjectDisposedException, and
                // that is ignored.
                try { mLoadGartelixServerUrlsWaitHandler.Set(); } catch (ObjectDisposedException) { }
            });
            thread.Name = "LoadGartelixServerUtilities";
            // A background thread does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The daily summary comes 30 seconds after start, then once a day; the midnight timer
        /// re-checks the trial.
        /// </summary>
        protected void DoAlertsAtStartup()
        {
            // mStartupTimer_Tick shows the first summary, stops its own timer and starts
            // mDailySummaryTimer.
            mStartupTimer.Start();
            // Milliseconds to the coming midnight plus one second, so the first tick lands just
            // after the date changes. At 23:00:00 this gives 3,600,000 + 1,000 = 3,601,000 ms.
            mDailyMidnightTimer.Interval = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalMilliseconds + 1000;
            mDailyMidnightTimer.Start();
        }

        /// <summary>
        /// Watches this application's input for the back-off time.
        /// </summary>
        protected void InstallSystemHooks()
        {
            // A message filter sees only messages passing through this application's message loop,
            // so input to other programs does not update mLastUserActivity.
            Application.AddMessageFilter(new UserActivityFilter(this));
        }

        /// <summary>
        /// Refreshes the account and plan information on the tray menu every hour.
        /// </summary>
        protected void StartPlanInformationUpdateManager()
        {
            // An AutoResetEvent; a single Set ends the loop below.
            mPlanInformationUpdateWaitHandler = new AutoResetEvent(false);
            Thread thread = new Thread(delegate ()
            {
                // A disposed handle, or BeginInvoke being called on a form without a window
                // handle, throws here, and the thread then ends quietly.
                try
                {
                    // WaitOne returns false after each hour without a signal, so the account items
                    // are refreshed hourly on the UI thread. A signal returns true and ends the
                    // loop.
                    while (!mPlanInformationUpdateWaitHandler.WaitOne(3600000))
                        BeginInvoke(new MethodInvoker(DoUIUpdateAccountInformation));
                }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            });
            thread.Name = "PlanInformationUpdate";
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Starts watching this host's mount list; a new mount is a device arrival, a gone one a removal.
        /// </summary>
        protected void MonitorExternalDevice()
        {
            // The list taken at start is the baseline, so drives that are already mounted raise no
            // arrival.
            mMountList = MountList();
            mDeviceWatchTimer = new System.Windows.Forms.Timer();
            mDeviceWatchTimer.Interval = 2000;
            mDeviceWatchTimer.Tick += delegate
            {
                // Compares the two lists, reporting arrivals first and then removals. A previous
                // list of C:\ and E:\ with a current list of C:\ and F:\ gives an arrival for F:\
                // and a removal for E:\. The current list then becomes the new baseline.
                ArrayList now = MountList();
                foreach (string root in now)
                    if (!mMountList.Contains(root))
                        mDeviceEventWatcher_Notify(this, new DeviceEventArgs(DeviceEventArgs.EventType.DBT_DEVICEARRIVAL, root));
                foreach (string root in mMountList)
                    if (!now.Contains(root))
                        mDeviceEventWatcher_Notify(this, new DeviceEventArgs(DeviceEventArgs.EventType.DBT_DEVICEREMOVECOMPLETE, root));
                mMountList = now;
            };
            mDeviceWatchTimer.Start();
        }

        /// <summary>
        /// The roots of the mounted drives, ending with a separator as MDriveInfo names them.
        /// </summary>
        private static ArrayList MountList()
        {
            ArrayList list = new ArrayList();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                list.Add(new MDriveInfo(drive.Name).Name);
            return list;
        }

        /// <summary>
        /// Passes a device arrival or removal on to the engine.
        /// </summary>
        protected virtual void mDeviceEventWatcher_Notify(object o, DeviceEventArgs a)
        {
            // A failing engine call is logged and swallowed, so the watch timer keeps running.
            try
            {
                if (mEngineController != null)
                    mEngineController.HandleDeviceEvent(a);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### MonitorShellBase::mDeviceEventWatcher_Notify() - " + ex.Message);
            }
        }

        /// <summary>
        /// Hooks a backup plan's events to the shell and counts it.
        /// </summary>
        protected void AddMessageSinkController(IMessageSinkController msc)
        {
            // A null sink is ignored and not counted.
            if (msc == null)
                return;
            msc.OnProcessingBegin += MessageSinkController_OnProcessingBegin;
            msc.OnProcessingProgress += MessageSinkController_OnProcessingProgress;
            msc.OnProcessingFinish += MessageSinkController_OnProcessingFinish;
            msc.OnStatusChanged += MessageSinkController_OnStatusChanged;
            msc.OnNotifyUser += MessageSinkController_OnNotifyUser;
            msc.OnNotifyDestinationStatus += msc_OnNotifyDestinationStatus;
            mMessageSinkController = msc;
            mTotalBackupCount++;
            bNoExistingBackupPlans = false;
            DBG.INFO("MonitorShellBase::AddMessageSinkController() - Added " + msc.GetName());
            // The menu update is posted to the UI thread, and only once the window handle exists.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(UpdateMenuOptions));
        }

        #endregion

        #region Registration and purchase

        /// <summary>
        /// Registers the copy through the attached drive: the licence server is asked with the
        /// drive's id; a key is kept only when the server accepts it.
        /// </summary>
        protected void RegisterExternalDevice(bool showMessage, bool auto)
        {
            // The failure message appears only when showMessage is true and auto is false. A
            // successful registration is shown through DoUIRefreshRegistrationStatus inside
            // SendProductKey.
            bool ok = UpdateExternalDeviceRegistration();
            if (!ok && showMessage && !auto)
                ShowMessage(resourcesFormStrings.GetString("Error.Text"), String.Format(resourcesFormStrings.GetString("GartelixRegisterFailed.Text"), mProductName),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
        }

        protected bool UpdateExternalDeviceRegistration()
        {
            // Only the first device found is used. No devices means no server request and a false
            // result.
            ExternalDeviceProperties[] devices = mDetectExternalDeviceManager.GetAllDevices();
            if (devices == null || devices.Length == 0)
                return false;
            return SendProductKey("device=" + Uri.EscapeDataString(devices[0].Location), null);
        }

        /// <summary>
        /// Sends the key to the licence server and keeps it only when the server accepts it.
        /// </summary>
        private bool SendProductKey(string query, string key)
        {
            string answer = HttpConnect.AskServer("LicenceServer", query);
            // No answer, or one that does not start with "accepted", leaves mProductKey and the
            // stored key untouched.
            if (answer == null || !answer.StartsWith("accepted"))
                return false;
            // A key typed by the user is kept exactly as given. With a null key, whatever follows
            // "accepted" is used, trimmed: "accepted XYZ" gives "XYZ". A bare "accepted" gives an
            // empty key, so the method returns false.
            mProductKey = key ?? answer.Substring("accepted".Length).Trim();
            // Stored, so that CheckRegistration reads the same key at the next start.
            ConfigManager.Instance.ProductKey = mProductKey;
            DoUIRefreshRegistrationStatus(IsRegistered(), mAllowUpdates);
            return IsRegistered();
        }

        /// <summary>
        /// Sends the user's choice about news mails to the account server.
        /// </summary>
        protected void SaveEmailInformedInfo(bool keepInformed)
        {
            // Any answer at all marks the choice as sent. Only a null answer leaves EmailSent
            // unset.
            if (HttpConnect.AskServer("AccountServer", "email=" + Uri.EscapeDataString(ConfigManager.Instance.ClientEmail) + "&informed=" + keepInformed) != null)
                RegistryConfigInfo.Instance.SetValue("EmailSent", bool.TrueString);
        }

        /// <summary>
        /// Asks for a product key and registers it with the licence server.
        /// </summary>
        protected void DoRegister()
        {
            // A closed dialog gives null, and an empty box gives an empty string; both end here
            // without a server request.
            string key = AskProductKey();
            if (String.IsNullOrEmpty(key))
                return;
            // The typed key is passed as the key argument, so SendProductKey keeps it rather than
            // parsing one from the answer.
            if (!SendProductKey("key=" + Uri.EscapeDataString(key), key))
                ShowMessage(resourcesFormStrings.GetString("MessageBoxCaptionInvalidSerial.Text"), resourcesFormStrings.GetString("MessageBoxTextInvalidSerial.Text"),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
        }

        private string AskProductKey()
        {
            // The using block disposes the dialog, and the controls it contains, once the answer
            // has been read.
            using (Form form = new Form())
            {
                Label label = new Label();
                TextBox box = new TextBox();
                Button ok = new Button();
                form.Text = resourcesFormStrings.GetString("RegistrationTitle.Text");
                label.Text = resourcesFormStrings.GetString("EnterProductKeyDesc.Text");
                form.ClientSize = new Size(320, 95);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                label.SetBounds(10, 10, 300, 20);
                box.SetBounds(10, 35, 300, 20);
                ok.SetBounds(235, 65, 75, 23);
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                form.Controls.AddRange(new Control[] { label, box, ok });
                // Pressing Enter in the box presses OK.
                form.AcceptButton = ok;
                // Only OK yields text, trimmed of surrounding spaces. Closing the window returns
                // null.
                return form.ShowDialog(this) == DialogResult.OK ? box.Text.Trim() : null;
            }
        }

        /// <summary>
        /// Opens the purchase page unless the billing server says this account has paid, in which
        /// case the bought key is asked for.
        /// </summary>
        protected void DoPurchase(bool showPage)
        {
            // Marks the purchase as in progress only for the length of this call. With showPage
            // false, nothing else happens.
            mSelectedItem = mPurchaseSelected;
            if (showPage)
                ShowPurchaseForm();
            mSelectedItem = 0;
        }

        protected void ShowPurchaseForm()
        {
            // A "paid" account skips the browser and goes straight to key entry. A null user name
            // is sent as empty.
            if (HttpConnect.AskServer("BillingServer", "account=" + Uri.EscapeDataString(ConfigManager.Instance.UserName ?? String.Empty)) == "paid")
            {
                DoRegister();
                return;
            }
            // A failure to open the browser is logged and shown to the user instead of propagating
            // to the caller.
            try
            {
                InternetBrowser.LaunchBrowser(mPurchaseUrl);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### MonitorShellBase::ShowPurchaseForm() - " + ex.Message);
                ShowMessage(resourcesFormStrings.GetString("MessageBoxCaptionPurchaseErr.Text"), resourcesFormStrings.GetString("MessageBoxWebBrowserError.Text"),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
        }

        protected void DoRemindExpirationLater()
        {
            // Only hides the form, so it can be shown again later.
            if (mExpireAlertForm != null)
                mExpireAlertForm.Hide();
        }

        protected void DoDontShowExpirationAlert()
        {
            // Persisted in the registry; NotifyIfExpired reads it before showing the notice.
            RegistryConfigInfo.Instance.SetValue("DontShowExpirationAlert", bool.TrueString);
            DoRemindExpirationLater();
        }

        /// <summary>
        /// Asks the update server for the newest version and tells the user.
        /// </summary>
        protected void CheckUpdates()
        {
            // A null answer is reported as an error. Otherwise the answer is parsed as a Version
            // and compared field by field, so "2.1" counts as newer than "2.0.5".
            string latest = HttpConnect.AskServer("UpdateServer", "version=" + Application.ProductVersion);
            if (latest == null)
                ShowMessage(resourcesFormStrings.GetString("Error.Text"), resourcesFormStrings.GetString("ErrorOccured.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            else if (new Version(latest) > new Version(Application.ProductVersion))
                ShowMessage(resourcesFormStrings.GetString("NewVersionOfGartelix.Text"), resourcesFormStrings.GetString("UpdateAvailable.Text"), MsgBox.MsgIcons.Information, MsgBox.MsgButtons.OK);
            else
                ShowMessage(resourcesFormStrings.GetString("NoUpdates.Text"), resourcesFormStrings.GetString("NoUpdatesAvail.Text"), MsgBox.MsgIcons.Information, MsgBox.MsgButtons.OK);
        }

        #endregion

        #region Handlers given to the main window

        /// <summary>
        /// Signs in at the account server, which tells the account's names, e-mail and storage;
        /// the error delegate gets the server's refusal.
        /// </summary>
        public bool LoginUser(Control parentCtrl, Control emailCtrl, Control passwordCtrl, int retries, SetErrorDelegate errorDelegate)
        {
            return AskAccount(parentCtrl, "login", emailCtrl.Text, passwordCtrl.Text, String.Empty, errorDelegate);
        }

        public bool CreateUser(Control parentCtrl, Control emailCtrl, Control passwordCtrl, bool keepInformed, SetErrorDelegate errorDelegate)
        {
            // The news-mail choice travels as an extra query part appended to the request.
            return AskAccount(parentCtrl, "create", emailCtrl.Text, passwordCtrl.Text, "&informed=" + keepInformed, errorDelegate);
        }

        private bool AskAccount(Control parentCtrl, string action, string email, string password, string more, SetErrorDelegate errorDelegate)
        {
            string answer;
            // On success, the tray's account items are refreshed at once, and the result is true.
            if (HttpConnect.Login(action, email, password, more, out answer))
            {
                DoUIUpdateAccountInformation();
                return true;
            }
            // On failure, the server's answer is passed to errorDelegate, or the cannot-connect
            // text with the product name when there was no answer. Without a delegate, the failure
            // shows only in the false result.
            if (errorDelegate != null)
                errorDelegate(parentCtrl, action, answer ?? String.Format(resourcesFormStrings.GetString("CannotConnectToGartelix.Text"), mProductName), null);
            return false;
        }

        /// <summary>
        /// Reports the registration state after the action. Any action not listed leaves the state
        /// as it was.
        /// </summary>
        public bool HandleRegistrationAction(object sender, RegistrationAction action)
        {
            switch (action)
            {
                case RegistrationAction.UPDATEONLINENAME:
                    UpdateOnlineName();
                    break;
                case RegistrationAction.PURCHASE:
                    DoPurchase(true);
                    break;
                case RegistrationAction.REGISTER:
                    DoRegister();
                    break;
            }
            return IsRegistered();
        }

        /// <summary>
        /// "More info" on an error opens the plan's error log.
        /// </summary>
        public void DefaultErrorActionHandler(object sender, ErrorState state)
        {
            // Nothing is shown before any plan has been added.
            if (mMessageSinkController == null)
                return;
            // Opens the log of the plan added last, passing true only when the state is ERRORLOG.
            using (ErrorLogDlg dlg = new ErrorLogDlg(mMessageSinkController, state == ErrorState.ERRORLOG))
                dlg.ShowDialog(this);
        }

        /// <summary>
        /// Any action not listed opens the main window. The result is the registration state after
        /// the action.
        /// </summary>
        public bool DefaultEvalFormActionHandler(object sender, EvalFormAction action)
        {
            switch (action)
            {
                case EvalFormAction.BUYNOW:
                    DoPurchase(true);
                    break;
                case EvalFormAction.ENTERSERIAL:
                    DoRegister();
                    break;
                case EvalFormAction.DETECTDRIVE:
                    // Runs interactively, so a failed device registration is reported to the user.
                    RegisterExternalDevice(true, false);
                    break;
                default:
                    ShowMainWindow();
                    break;
            }
            return IsRegistered();
        }

        public void DefaultBuyNowActionHandler(object sender, EventArgs e)
        {
            DoPurchase(true);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Clears the markers DoAbout sets when the dialog opens.
        /// </summary>
        protected void ResetOpenModalForm()
        {
            mOpenModalForm = null;
            mAbout = null;
            mSelectedItem = 0;
        }

        protected void DoSuspendBackupsUntilSystemIdle()
        {
            // Once paused, the idle timer checks the back-off time on each tick.
            Suspend(true);
            mSystemIdleTimer.Start();
        }

        protected void DoSuspendBackupsIndefinitely()
        {
            Suspend(false);
        }

        /// <summary>
        /// Pauses the engine; the suspend menu then becomes a single "Resume Backup" item.
        /// </summary>
        private void Suspend(bool untilIdle)
        {
            if (mEngineController != null)
                mEngineController.Pause();
            mSuspendUntilSystemIdle = untilIdle;
            // Clearing the sub-items makes the item itself clickable as "Resume".
            // mSuspendBackupsMenuItem_Click tests for exactly this empty state.
            mSuspendBackupsMenuItem.MenuItems.Clear();
            mSuspendBackupsMenuItem.Text = resourcesFormStrings.GetString("ResumeBackup.Text");
            DoUIShowResumeBackupsOption(untilIdle);
            // Refreshes the tip and icon now rather than at the next 2-second poll.
            UpdateStatus();
        }

        protected void DoResumeBackups()
        {
            // Stopped whichever way the pause was made, so a manual resume also ends the idle
            // watch.
            mSystemIdleTimer.Stop();
            mSuspendUntilSystemIdle = false;
            if (mEngineController != null)
                mEngineController.Resume();
            // The two pause choices are put back only when they are missing, so a resume without
            // an earlier pause does not add them twice.
            if (mSuspendBackupsMenuItem.MenuItems.Count == 0)
            {
                mSuspendBackupsMenuItem.MenuItems.AddRange(new MenuItem[] { mSystemIdleMenuItem, mResumeManuallyMenuItem });
                mSuspendBackupsMenuItem.Text = resourcesFormStrings.GetString("PauseBackupUntil.Text");
            }
            DoUIShowPauseBackupsOption();
            UpdateStatus();
        }

        protected void DoResumeAllBackups()
        {
            DoResumeBackups();
        }

        protected void DoShowFileStatus()
        {
            // Flips the current check. The virtual handler shows and saves the new value.
            DoUIUpdateShowFileStatusCheck(!mShowFileStatusMenuItem.Checked);
        }

        protected void DoShowDailySummary()
        {
            DoUIUpdateShowDailySummaryCheck(!mShowDailySummaryMenuItem.Checked);
        }

        /// <summary>
        /// Saved in the Alerts section of the user settings, where InitializeSettingsOptions reads
        /// it at the next start.
        /// </summary>
        protected virtual void DoUIUpdateShowFileStatusCheck(bool doShowFileStatus)
        {
            mShowFileStatusMenuItem.Checked = doShowFileStatus;
            SaveUserSetting("ShowFileStatus", doShowFileStatus);
        }

        protected virtual void DoUIUpdateShowDailySummaryCheck(bool set)
        {
            mShowDailySummaryMenuItem.Checked = set;
            SaveUserSetting("ShowDailySummary", set);
        }

        /// <summary>
        /// Turning auto delete off asks first, as the backups it covers are then removed.
        /// </summary>
        protected void DoAutoDelete()
        {
            // Only switching off asks. Any answer other than Yes leaves the setting unchanged.
            bool set = !mAutoDeleteMenuItem.Checked;
            if (!set && ShowMessage(resourcesFormStrings.GetString("AutoDeleteConfirmMsg.Text"),
                String.Format(resourcesFormStrings.GetString("AutoDeleteConfirmCaption.Text"), mProductName),
                MsgBox.MsgIcons.Question, MsgBox.MsgButtons.Yes, MsgBox.MsgButtons.No) != DialogResult.Yes)
                return;
            mAutoDeleteMenuItem.Checked = set;
            SaveUserSetting("AutoDelete", set);
            // The derived shell reflects the choice in its own UI after the setting has been
            // saved.
            UIUpdateAutoDeleteCheck(set);
        }

        protected void DoVerifyBackups()
        {
            if (mEngineController != null)
                mEngineController.VerifyAllMessageSinks();
        }

        protected void DoHelp()
        {
            DoViewHelp();
        }

        protected void DoViewHelp()
        {
            // Waits up to 5 seconds for the URL thread. If that thread has not finished, mHelpUrl
            // still holds its empty starting value.
            if (mLoadGartelixServerUrlsWaitHandler != null)
                mLoadGartelixServerUrlsWaitHandler.WaitOne(5000);
            InternetBrowser.LaunchBrowser(mHelpUrl);
        }

        protected void DoProtectMultipleComputers()
        {
            InternetBrowser.LaunchBrowser(BackMeUp("Servers", "ProtectMultipleComputersUrl", String.Empty));
        }

        protected void DoGartelixSend()
        {
            LaunchProduct(Branding.NameType.GartelixSend);
        }

        protected void DoAutoSync()
        {
            LaunchProduct(Branding.NameType.AutoSyncCurrent);
        }

        protected void DoDashboard()
        {
            LaunchProduct(Branding.NameType.Dashboard);
        }

        /// <summary>
        /// Starts a sibling product installed next to this one.
        /// </summary>
        private void LaunchProduct(Branding.NameType product)
        {
            // The sibling program is looked for next to this one under its branded name. If the
            // file is missing, the user is told, and nothing is started.
            string exe = Path.Combine(Application.StartupPath, Branding.Instance.GetName(product) + ".exe");
            if (File.Exists(exe))
                Process.Start(exe);
            else
                ShowMessage(resourcesFormStrings.GetString("MessageBoxMissingComponentCaption.Text"), resourcesFormStrings.GetString("MessageBoxMissingComponent.Text"),
                    MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
        }

        protected virtual void ShowAccountInfo()
        {
            DoAccountInfo(false);
        }

        protected virtual void DoAccountInfo(bool showSpacePanel)
        {
            CheckAccount(true);
        }

        protected virtual void UpdateOnlineName()
        {
            DoUIUpdateAccountInformation();
        }

        protected virtual void ShowEvalForm(bool bMustShow)
        {
            // bMustShow overrides the ShowEvalForm setting that DoBranding read.
            if (bMustShow || bConfigShowEval)
                ShowMainWindow();
        }

        /// <summary>
        /// Signed in: the tray offers account information, else sign-in.
        /// </summary>
        protected virtual void DoUIUpdateAccountInformation()
        {
            // Signed in means a non-empty user name in the settings. Exactly one of the two items
            // is visible.
            bool signedIn = !String.IsNullOrEmpty(ConfigManager.Instance.UserName);
            mAccountInfoMenuItem.Visible = signedIn;
            mSignInMenuItem.Visible = !signedIn;
        }

        protected virtual void DoAbout()
        {
            // mOpenModalForm and mSelectedItem mark the dialog as open while ShowDialog blocks.
            // They are cleared after it returns.
            mAbout = new Form();
            mAbout.Text = mProductName;
            mAbout.Controls.Add(new Gartelix.Client.UI.About.AboutControl());
            mSelectedItem = mAboutSelected;
            mOpenModalForm = mAbout;
            mAbout.ShowDialog(this);
            ResetOpenModalForm();
        }

        protected virtual void DoSendFeedback()
        {
            InternetBrowser.LaunchBrowser(mFeedbackURL);
        }

        /// <summary>
        /// Asks before exiting; while a backup runs the user is told to wait.
        /// </summary>
        public virtual void ConfirmExit()
        {
            // While a backup runs, exit is refused, and ShuttingDown, which the Exit menu item
            // already set, goes back to false.
            if (mEngineController != null && (mEngineController.GetStatus() & StatusCode.backing_up) == StatusCode.backing_up)
            {
                ShowMessage(resourcesFormStrings.GetString("WaitToExitCaption.Text"), resourcesFormStrings.GetString("WaitToExitMsg.Text"), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                ShuttingDown = false;
                return;
            }
            // OK shuts down. Cancel or closing the box clears ShuttingDown.
            if (ShowMessage(String.Format(resourcesFormStrings.GetString("ConfirmExitCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("ConfirmExitMessage.Text"), mProductName),
                MsgBox.MsgIcons.Question, MsgBox.MsgButtons.OK, MsgBox.MsgButtons.Cancel) == DialogResult.OK)
                DoShutdown();
            else
                ShuttingDown = false;
        }

        /// <summary>
        /// Stops the timers and the device watch, takes the icon off the tray and leaves the
        /// message loop on the exit timer's next tick.
        /// </summary>
        protected void DoShutdown()
        {
            ShuttingDown = true;
            // Null entries are skipped; mDeviceWatchTimer exists only once MonitorExternalDevice
            // has run.
            foreach (System.Windows.Forms.Timer timer in new System.Windows.Forms.Timer[] { mUpdateTimer, mDailySummaryTimer, mStartupTimer, mDailyMidnightTimer, mSystemIdleTimer, mDeviceWatchTimer })
                if (timer != null)
                    timer.Stop();
            // Hides the tray icon now instead of leaving it until the process ends.
            if (mNotifyIcon != null)
                mNotifyIcon.Visible = false;
            // Application.Exit is not called here. It runs on the exit timer's first tick, after
            // the current message has been handled.
            mExitTimer.Start();
        }

        #endregion

        #region Alerts

        /// <summary>
        /// Shows a file's result ("Sent to ...") in the file-status alert when that alert is on.
        /// </summary>
        private void ShowFileStatusMessage(string message)
        {
            // No alert is shown while the option is off or once shutdown has begun.
            if (!mShowFileStatusMenuItem.Checked || ShuttingDown)
                return;
            // A single alert form is reused. A new one is made only when none exists or the last
            // one has been disposed.
            if (mShowFileStatusAlert == null || mShowFileStatusAlert.IsDisposed)
                mShowFileStatusAlert = new DesktopAlertForm();
            mShowFileStatusAlert.Message = message;
        }

        /// <summary>
        /// The daily summary: files backed up and files still pending over all plans.
        /// </summary>
        private void ShowDailySummaryAlert()
        {
            // Without the option switched on or an engine, nothing is shown.
            if (!mShowDailySummaryMenuItem.Checked || mEngineController == null)
                return;
            long done = 0, pending = 0;
            // Sums over all plans. 120 files backed up and 30 pending give 120 on the first line
            // and "30 of 150" on the second. With 0 pending, the up-to-date text is shown instead.
            foreach (IMessageSinkController msc in mEngineController.EnumMessageSinkControllers())
            {
                done += msc.GetBackedUpCount();
                pending += msc.GetPendingQueueStats().count;
            }
            if (mShowDailySummaryAlert == null || mShowDailySummaryAlert.IsDisposed)
                mShowDailySummaryAlert = new SummaryAlertForm();
            mShowDailySummaryAlert.TitleLabel.Text = mProductName;
            mShowDailySummaryAlert.SetMsg(mShowDailySummaryAlert.MsgLabel1, String.Format(resourcesFormStrings.GetString("FilesBackedUp.Text"), done), null);
            mShowDailySummaryAlert.SetMsg(mShowDailySummaryAlert.MsgLabel2, pending == 0 ? resourcesFormStrings.GetString("BackupUpToDate.Text")
                : String.Format(resourcesFormStrings.GetString("FilesPending.Text"), pending, done + pending), null);
            mShowDailySummaryAlert.Display();
        }

        #endregion

        #region Menu and timer handlers

        protected void mAboutMenuItem_Click(object sender, EventArgs e) { DoAbout(); }
        protected void mAccountInfoMenuItem_Click(object sender, EventArgs e) { ShowAccountInfo(); }
        protected void mSignInMenuItem_Click(object sender, EventArgs e) { ShowMainWindow(); CheckAccount(true); }
        protected void mRestoreFilesMenuItem_Click(object sender, EventArgs e) { DoRestoreFiles(); }
        protected void mShowFileStatusMenuItem_Click(object sender, EventArgs e) { DoShowFileStatus(); }
        protected void mShowDailySummaryMenuItem_Click(object sender, EventArgs e) { DoShowDailySummary(); }
        protected void mAutoDeleteMenuItem_Click(object sender, EventArgs e) { DoAutoDelete(); }
        protected void mSystemIdleMenuItem_Click(object sender, EventArgs e) { DoSuspendBackupsUntilSystemIdle(); }
        protected void mResumeManuallyMenuItem_Click(object sender, EventArgs e) { DoSuspendBackupsIndefinitely(); }
        protected void mOpenManagerMenuItem_Click(object sender, EventArgs e) { ShowMainWindow(); }

        /// <summary>
        /// Only reached while suspended, when the item has no sub-items: it resumes.
        /// </summary>
        protected void mSuspendBackupsMenuItem_Click(object sender, EventArgs e)
        {
            if (mSuspendBackupsMenuItem.MenuItems.Count == 0)
                DoResumeBackups();
        }

        /// <summary>
        /// Packs the newest log and opens a mail to support naming it.
        /// </summary>
        protected void mSendLogFilesMenuItem_Click(object sender, EventArgs e)
        {
            // The log file is named after this executable's file name plus ".log", in the log
            // folder. If the file does not exist, its plain path goes into the mail unpacked.
            string log = Path.Combine(ConfigManager.Instance.LogDir, Path.GetFileName(Application.ExecutablePath) + ".log");
            string packed = File.Exists(log) ? Kompressor.CompressFile(log) : log;
            InternetBrowser.LaunchBrowser("mailto:" + mErrorReportEmail + "?subject=" + Uri.EscapeDataString(mProductName) + "&body=" + Uri.EscapeDataString(packed));
        }

        protected void mExitMenuItem_Click(object sender, EventArgs e)
        {
            // Set before asking, so file-status alerts stop during the confirmation. ConfirmExit
            // clears it again when exit is not confirmed.
            ShuttingDown = true;
            ConfirmExit();
        }

        protected void mExitTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so Application.Exit runs only once.
            mExitTimer.Stop();
            Application.Exit();
        }

        protected void mDailySummaryTimer_Tick(object sender, EventArgs e)
        {
            ShowDailySummaryAlert();
        }

        protected void mStartupTimer_Tick(object sender, EventArgs e)
        {
            // A one-shot timer: the first summary is shown, then the daily timer takes over.
            mStartupTimer.Stop();
            ShowDailySummaryAlert();
            mDailySummaryTimer.Start();
        }

        /// <summary>
        /// At midnight the trial may have run out.
        /// </summary>
        protected void mDailyMidnightTimer_Tick(object sender, EventArgs e)
        {
            // After the first tick, timed to land just past midnight, the timer repeats every
            // 86,400,000 ms, which is 24 hours.
            mDailyMidnightTimer.Interval = 86400000;
            // Refreshes bShowEvalForm, lets NotifyIfExpired show the notice if it applies, and
            // then hands the current registration state to the UI.
            CheckTimeBomb();
            NotifyIfExpired();
            DoUIRefreshRegistrationStatus(IsRegistered(), mAllowUpdates);
        }

        /// <summary>
        /// Suspended until idle: resumes once the back-off time has passed.
        /// </summary>
        protected void mSystemIdleTimer_Tick(object sender, EventArgs e)
        {
            // Acts only while the pause was made until idle. It resumes on the first tick after
            // the time CalculateBackOffTime returns.
            if (mSuspendUntilSystemIdle && DateTime.Now > CalculateBackOffTime())
                DoResumeBackups();
        }

        protected override void WndProc(ref Message m)
        {
            // The Msg != 0 tests keep message 0 from matching ids that are still 0 because they
            // have not been set.
            if (m.Msg != 0 && m.Msg == sQuitGartelixMessage)
                DoShutdown();
            else if (m.Msg != 0 && m.Msg == sOpenGartelixMessage)
                ShowMainWindow();
            // Every message, these two included, still reaches the base window procedure.
            base.WndProc(ref m);
        }

        #endregion

        #region Helpers

        private string mPurchaseUrl = String.Empty;
        private string mHelpUrl = String.Empty;

        /// <summary>
        /// A setting of BackMeUp.xml: the user's own, else the one shipped in config\.
        /// </summary>
        private string BackMeUp(string section, string key, string defaultValue)
        {
            return ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, section, key, defaultValue);
        }

        private static bool UserSetting(string key, bool defaultValue)
        {
            // Any stored text other than "True" or "False" throws FormatException from
            // Convert.ToBoolean.
            return Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.UserSettings, "Alerts", key, defaultValue.ToString()));
        }

        private static void SaveUserSetting(string key, bool value)
        {
            // Stored as "True" or "False", the form UserSetting reads back.
            ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.UserSettings, "Alerts", key, value.ToString());
        }

        /// <summary>
        /// Notes the time of the user's last key or mouse input.
        /// </summary>
        private class UserActivityFilter : IMessageFilter
        {
            private readonly MonitorShellBase mShell;

            public UserActivityFilter(MonitorShellBase shell)
            {
                mShell = shell;
            }

            public bool PreFilterMessage(ref Message m)
            {
                // WM_KEYFIRST..WM_KEYLAST and WM_MOUSEFIRST..WM_MOUSELAST
                if ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x200 && m.Msg <= 0x20E))
                    mShell.mLastUserActivity = DateTime.Now;
                // Returning false lets every message continue to its window; the filter only
                // observes.
                return false;
            }
        }

        #endregion
    }
}
