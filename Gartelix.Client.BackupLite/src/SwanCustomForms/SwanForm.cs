/*
 * Drives the main window of a backup client for a single backup plan, which it reaches through an
 * IMessageSinkController held in mMSC; while mMSC is null it shows the initial drive-selection
 * view. mUpdateTimer polls UpdateView, which reads status, counts and space from the controller
 * and maps them onto SwanFormCrtl through SetViewState, UpdateText and the space helpers. Scan
 * callbacks and controller events update the same shared flags, such as mScanningStatus,
 * bDestAvail and bAlreadyBackupComplete. Most menu and button actions go to the owner through
 * OnMenuItemAction and OnBackupAction. Dialogs open as user controls in an owned ContainerForm
 * above a LightBoxForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using DevComponents.DotNetBar;
using Gartelix.Client.UI;
using Gartelix.Client.UI.FreeTrial;
using Gartelix.Client.UI.OnlineAccount;
using Gartelix.Client.UI.Reactivate;
using Gartelix.Client.UI.Restore;
using Gartelix.Client.UI.SwanUserControls;
using Gartelix.Client.UI.EvalForm;    
using Gartelix.Client.UI.Utility;
using Gartelix.Client.BackupLite;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.DataClad.Utility;
using Tanagra.Interop;
using Tanagra.Utility;
using Formatter = Tanagra.Utility.Formatter;
using SpecialPaths = Tanagra.Utility.SpecialPaths;

namespace Gartelix.Client.BackupLite.SwanCustomForms
{
	/// <summary>
	/// Holds at most one plan at a time in mMSC. SetBackupPlan installs it and ResetForm clears it,
	/// and most update methods return early while it is null. The status view is rebuilt from the
	/// controller on each poll, not from events. Because of that, flags such as
	/// bAlreadyBackupComplete and bAlreadyPausedUntilTime stop the same label from being redrawn on
	/// every tick.
	/// </summary>
	public class SwanForm : Form
	{
		#region Member Variables

		/// <summary>
		/// This is a count of scan callbacks, not milliseconds. SwanForm_UpdateFileTypes compares
		/// mUpdateCount with it to throttle redraws during a scan.
		/// </summary>
		private const int UPDATE_INTERVAL = 500;
		/// <summary>
		/// The field is static, so every SwanForm instance shares it. GetBackedUpInfo and
		/// GetPendingInfo lock it while they create or refresh their cached count objects.
		/// </summary>
		private static object mLock = new object();
		/// <summary>
		/// Holds the branding-language culture. Many entry points assign it to the thread's
		/// CurrentUICulture so that resourcesFormStrings returns text in that language. Stored
		/// dates are also formatted with it using the "G" pattern.
		/// </summary>
		private System.Globalization.CultureInfo ci;
		/// <summary>
		/// Backing delegates for the custom events declared below. Their accessors combine and
		/// remove handlers under the instance lock.
		/// </summary>
		BackupActionHander mOnBackupAction;
		MenuItemActionHander mOnMenuItemAction;
		ErrorHandler mOnErrorAction;
		MoreInfoHandler mOnMoreInfoAction;
		AddBackupHandler mOnAddBackup;
        /// <summary>
        /// These are public delegate fields, not events. CheckAccount copies them into the
        /// create-account and login screens, so whatever they hold when the overlay opens is what
        /// those screens call.
        /// </summary>
        public LoginUserHandler LoginUser;
        public CreateUserHandler CreateUser;
		/// <summary>
		/// Looks strings up by key. The language returned depends on the thread's CurrentUICulture
		/// at the moment of the call, which is why so many methods set it to ci first.
		/// </summary>
		private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.BackupLite.FormStrings", Assembly.GetExecutingAssembly());
		private String mProductName = string.Empty;
		/// <summary>
		/// Fallback address for ShowBackupWebPage when ConfigManager has no BackupOverviewUrl.
		/// DoBranding fills it from the online backup settings.
		/// </summary>
		private String mConsoleURL = string.Empty;
		/// <summary>
		/// SetBackupPlan sets this to the configured destination folder plus a fixed subfolder, or
		/// to empty without a plan. InitSwan builds the MDriveInfo for the selected drive from it.
		/// </summary>
		private string mDestination = string.Empty;
		/// <summary>
		/// These are kept so DetachPlanHandlers can remove the exact delegate instances it added.
		/// InitializePlan subscribes only while these are null, so calling it again does not add a
		/// second handler.
		/// </summary>
		private EngineControllerStatusChangedHandler mOnStatusChangedDelegate;
		private MessageSinkControllerNotifyDestinationStatusHandler mOnNotifyDestinationStatusDelegate;
		private ArrayList mScanDirs = new ArrayList();
		/// <summary>
		/// Key of the overlay that is currently in front. Openers compare against it so they do not
		/// create a second copy of the screen already showing. RemoveUserControl removes the
		/// control with this key.
		/// </summary>
		private string mCurrentCtrlKey = string.Empty;
		/// <summary>
		/// Maps each overlay control's name to the Size it had when it was first added.
		/// ShowContainerForm sizes the container from this entry. RemoveUserControl hides the
		/// overlay once the table is empty.
		/// </summary>
		private Hashtable mUserControls = new Hashtable();

		/// <summary>
		/// Pause and schedule texts are loaded in the constructor. ShowResumeBackupsOption chooses
		/// mPauseStatusText from among them, and UpdateView and ShowPausedUntilTime show it while
		/// the backup is paused.
		/// </summary>
		private string mResumeAllBackupsText = string.Empty;
		private string mPauseStatusText = string.Empty;
		private string mPausedUntilSystemIdleText = string.Empty;
		private string mPausedIndefinitelyText = string.Empty;
		private string mPauseAllBackupsUntilText = string.Empty;
		private string mPausedText = string.Empty;
		private string mScheduledText = string.Empty;

		/// <summary>
		/// The name currently written into the welcome label. SetOnlineName finds this exact text
		/// in the label and replaces it, so it must match what was last written.
		/// </summary>
		private string mCurrentOnlineName = string.Empty;
		private string mAutoSync = string.Empty;
		private string mGartelixSend = string.Empty;

		/// <summary>
		/// Last texts sent to the big label, the small label and the destination message. The
		/// update helpers compare against them to skip redundant redraws. UpdateView also reads
		/// mStatusLabelText to grow the animated scanning dots.
		/// </summary>
		private string mStatusLabelText = string.Empty;
		private string mAdditionalText = string.Empty;
		private string mDestMsgText = string.Empty;
		/// <summary>
		/// Status strings that InitSwan loads from resources. mClickToStartText is formatted with
		/// the control's current button text, so it depends on InitializeControls having run.
		/// </summary>
		private string mReadyToBackUpText = string.Empty;
		private string mClickToStartText = string.Empty;
		private string mPreparingToBackupText = string.Empty;
		private string mIdleText = string.Empty;
		private string mPendingText = string.Empty;
		private string mVerifyingText = string.Empty;
		private string mBackingUpText = string.Empty;
		private string mUserInterventionText = string.Empty;
		private string mOutOfSpaceErrorText = string.Empty;
		private string mOutOfDestSpaceText = string.Empty;
		private string mOutOfTempSpaceText = string.Empty;
		private string mDestNotEnoughSpaceText = string.Empty;
		private string mLastUpdateTimeText = string.Empty;
		private string mBackupCompleteText = string.Empty;
		private string mBackupToDestCompleteText = string.Empty;
		private string mReconnectDriveText = string.Empty;
		private string mScanningText = string.Empty;
		private string mPreparingToScanText = string.Empty;
		private string mScanningInProgressText = string.Empty;
		private string mScanningCompleteText = string.Empty;
		private string mQueuedRetryText = string.Empty;
		private string mSourceNotAvailable = string.Empty;

		/// <summary>
		/// Controller of the current backup plan, or null in the initial state. Space, counts,
		/// status and the destination probe (GetProvider().Connect()) all come from it.
		/// </summary>
		private IMessageSinkController     mMSC = null;
        /// <summary>
        /// Cached count objects. Each is created on first use and then refreshed in place under
        /// mLock. Without a plan, a fresh empty object replaces it.
        /// </summary>
        private BackedUpFileSizeAndCount    mBackedUpFileSizeAndCount;
        private PendingFileSizeAndCount     mPendingFileSizeAndCount;
		/// <summary>
		/// Images and texts that are swapped onto mPauseAllBackupsUntilMenuItem. Comparing the
		/// item's Text with mPauseText or mResumeText tells which mode the item is in.
		/// </summary>
		private Image                       mPauseImage = null;
        private Image                       mResumeImage = null;
		private string                      mPauseText = null;
		private string                      mResumeText = null;
		/// <summary>
		/// Records the last action that SetBackupStateAndButtonStyle applied fully. An early return
		/// leaves it unchanged.
		/// </summary>
		private UIAction                    mCurrentAction;
        /// <summary>
        /// HandleUIControl sets this before it dispatches. Error and Disconnected make
        /// SetBackupStateAndButtonStyle ignore an action unless Pause or Resume mode is set on the
        /// control.
        /// </summary>
        private UIState                     mCurrentUIState;
		/// <summary>
		/// ShowErrorsWarnings and ShowOutOfSpaceError set this. The More Info handler reads it to
		/// choose between the in-form out-of-space panel and raising OnErrorAction.
		/// </summary>
		private ErrorState                  mCurrentErrorState;
		/// <summary>
		/// Scan phase: Before, On or After. The Before and While methods return early when the
		/// phase is already set, so each phase's UI is applied only once per scan.
		/// </summary>
		private ScanningStatus              mScanningStatus;
		/// <summary>
		/// UpdateView stores the controller status here, masked to StatusField. Other methods use
		/// it to keep resume, disconnect and alert views from replacing a paused view.
		/// </summary>
		private StatusCode                  mCurrentStatusCode;
		/// <summary>
		/// The last image sent through ShowStatusImage, used to skip unchanged switches.
		/// SwanForm_AddBackup calls the control directly, so the cache can differ from what is
		/// shown.
		/// </summary>
		private StatusImage                 mCurrentStatusImage;
		/// <summary>
		/// When false, mMSC_OnStatusChanged returns at once, so neither the finish timer nor the
		/// forced label redraw happens.
		/// </summary>
		private bool                        mNotifyOnBackupFinished = true;
		/// <summary>
		/// DoReactivate saves the button states here before it disables the buttons.
		/// RemoveUserControl restores them while mResetButtons is set, then clears the flag.
		/// </summary>
		private bool                        mEnableBackup = false;
		private bool                        mEnableRestore = false;
		private bool                        mResetButtons = false;
		/// <summary>
		/// Out-of-space flags for the initial view. EnoughSpaceAvailable sets the first during a
		/// scan, and UpdateUIAfterScanning sets the second. SetBackupStateAndButtonStyle reads them
		/// to add or clear the warning again for the current phase.
		/// </summary>
		private bool                        mbOutOfSpaceWhileScanning = false;
		private bool                        mbOutOfSpaceAfterScanning = false;
		/// <summary>
		/// InitializePlan replaces this with the controller's provider type. UpdateView compares it
		/// with the online provider name to decide where the free space comes from.
		/// </summary>
		private string                      mProviderType = "Tanagra.HardDisk";
		private string                      mBackupName = string.Empty;
		private string                      mBackupDestinationFolder = string.Empty;
		/// <summary>
		/// Created once in InitializePlan. mMSC_OnStatusChanged posts it with BeginInvoke so that
		/// mFinishedTimer starts on the form's thread.
		/// </summary>
		private MethodInvoker               mFinishTimerInvoker = null;
		private ActivityEventHandler        ab;
		/// <summary>
		/// Source drives reported as not ready. A non-null, non-empty list takes precedence over
		/// the scanning, completion and UpdateView status views and shows the source-not-available
		/// state instead.
		/// </summary>
		private ArrayList                   mSourceDrivesNotReady = null;
		/// <summary>
		/// UpdateUIAfterScanning sets this to the scanned total. It is the denominator of the
		/// progress percentage, and a value of 0 keeps the bar at 0.
		/// </summary>
		private UInt64                      mRequiredSpace = 0L;
		/// <summary>
		/// Backed-up count from the previous UpdateView tick. During Copying with no usable file
		/// progress, an unchanged count makes the file show as being verified.
		/// </summary>
		private int                         mPreviousFileCount = 0;
		/// <summary>
		/// Last known reachability of the destination. Connect probes and destination notifications
		/// set it. It gates the Resume button and Restore.
		/// </summary>
		private bool                        bDestAvail = false;
		/// <summary>
		/// Latches true on the first non-idle status. It is never reset here, so every later idle
		/// status posts the finish timer.
		/// </summary>
		private bool                        bWasWaiting = false;
		private bool                        bShowMoreInfo = false;
		/// <summary>
		/// True once the completion view was drawn with both the time and the percentage. It stops
		/// UpdateView from redrawing the view every tick, and any non-idle status or progress text
		/// clears it.
		/// </summary>
		private bool                        bAlreadyBackupComplete = false;
		private bool                        bAlreadyPausedUntilTime = false;
		/// <summary>
		/// Set by each status-change event and cleared at the end of every UpdateView pass. It
		/// forces the paused-until and completion labels to be redrawn once.
		/// </summary>
		private bool                        bForceUpdateStatusLabel = false;
		private int                         mForceUpdateCount = 0;
		/// <summary>
		/// InitializePlan reads this from the plan's Instance settings, defaulting to false, and
		/// logs it.
		/// </summary>
		private bool                        bBackupFromNAS = false;
		/// <summary>
		/// Form location at the last move. SwanForm_LocationChanged moves the overlays by the
		/// difference between the new location and this point.
		/// </summary>
		private Point                       mStartPos = new Point();
		/// <summary>
		/// Total bytes scanned so far. The throttled scan callback and UpdateUIAfterScanning update
		/// it. The space check and the out-of-space More Info panel use it.
		/// </summary>
		private UInt64                      mTotalBytesScanned = 0;
		/// <summary>
		/// Counts scan callbacks since the last redraw. It is reset to 0 when the redraw happens.
		/// </summary>
		private int                         mUpdateCount = 0;
		private bool                        isActive = false;
        /// <summary>
        /// Overlay windows, created on first use and reused afterwards. mLightBoxForm covers the
        /// client area, and mContainerForm hosts the dialog controls above it.
        /// </summary>
        private LightBoxForm                mLightBoxForm;
        private ContainerForm               mContainerForm;
        /// <summary>
        /// Set by DoShutdown. It lets FormClosing close the window even while an overlay is
        /// showing.
        /// </summary>
        private bool                        mDoShutdown = false;

		#endregion

		#region Constructor

		public SwanForm(IMessageSinkController msc, DriveItemManager driveItemManager, ArrayList sourceDrivesNotReady)
		{
            // The culture is set before InitializeComponent so resources load in the branding
            // language. Later methods set it again because they may run on other threads.
            ci = new CultureInfo(Branding.Instance.Language, false);
            // Must run before InitializeComponent so that the localized resources load in the
            // branding language.
            Thread.CurrentThread.CurrentUICulture = ci;
			InitializeComponent();
			DoBranding();
			mPausedText = resourcesFormStrings.GetString("Paused.Text");
			mResumeAllBackupsText = resourcesFormStrings.GetString("ResumeBackup.Text");
			mPausedUntilSystemIdleText = resourcesFormStrings.GetString("PausedUntilSystemIdle.Text");
			mPausedIndefinitelyText = resourcesFormStrings.GetString("PausedIndefinitely.Text");
			mPauseAllBackupsUntilText = resourcesFormStrings.GetString("PauseAllBackupsUntil.Text");
			mScheduledText = resourcesFormStrings.GetString("Scheduled.Text");

			// Runs after DoBranding because it puts the AutoSync and send names that DoBranding
			// loaded onto the Products items.
			SetProductsMenuItems();
			// Saved before any move so that the first LocationChanged can compute its delta from a
			// real starting point.
			mStartPos = this.Location;
			mSourceDrivesNotReady = sourceDrivesNotReady;
            // The control receives the same list instance, so the form and the control see the
            // same not-ready drives.
            mSwanFormCrtl.SourceDrivesNotReady = sourceDrivesNotReady;

            mUserControlPanel.MouseWheel += new MouseEventHandler(mUserControlPanel_MouseWheel);

			// InitSwan calls SetBackupPlan with this value. That call sets the field again and,
			// when it is non-null, subscribes to the controller's events and starts polling.
			mMSC = msc;
			InitSwan(driveItemManager);
		}

		#endregion

		#region Events

		/// <summary>
		/// The form raises this from mSwanFormCrtl_BackupAction only for a Start request, and only
		/// when a drive is detected and no plan exists. The original sender and args are passed on.
		/// </summary>
		public event BackupActionHander OnBackupAction
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Synchronized accessors lock the instance while the delegate is combined or
				// removed.
				mOnBackupAction = (BackupActionHander)Delegate.Combine(mOnBackupAction, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mOnBackupAction = (BackupActionHander)Delegate.Remove(mOnBackupAction, value);
			}
		}
		/// <summary>
		/// Most menu clicks, the Pause and Resume buttons, and the source-not-available pause or
		/// resume are handed to the owner through this event as a MenuItemAction.
		/// </summary>
		public event MenuItemActionHander OnMenuItemAction
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mOnMenuItemAction = (MenuItemActionHander)Delegate.Combine(mOnMenuItemAction, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mOnMenuItemAction = (MenuItemActionHander)Delegate.Remove(mOnMenuItemAction, value);
			}
		}
		/// <summary>
		/// Raised from the More Info handler with the current error state, except
		/// OutOfSpaceErrorOnBackup, which the form shows itself.
		/// </summary>
		public event ErrorHandler OnErrorAction
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mOnErrorAction += value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mOnErrorAction -= value;
			}
		}
		public event MoreInfoHandler OnMoreInfoAction
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mOnMoreInfoAction +=value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mOnMoreInfoAction -= value;
			}
		}
		/// <summary>
		/// SwanForm_AddBackup raises this when the restore or reactivate screen asks to add a
		/// backup. It receives the rule configuration, the rules and the backup name.
		/// </summary>
		public event AddBackupHandler OnAddBackup
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mOnAddBackup += value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mOnAddBackup -= value;
			}
		}
		public event ActivityEventHandler Notify
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ab += value;
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ab -= value;
			}
		}
		/// <summary>
		/// Both accessors throw once the form is disposed. mMSC_OnStatusChanged reads this first,
		/// so a status event after disposal throws there.
		/// </summary>
		public bool NotifyOnBackupFinished
		{
			get
			{
				if (this.IsDisposed)
					throw new ObjectDisposedException("Object Disposed");
				return mNotifyOnBackupFinished;
			}
			set
			{
				if (this.IsDisposed)
					throw new ObjectDisposedException("Object Disposed");
				mNotifyOnBackupFinished = value;
			}
		}
		/// <summary>
		/// Set by the Activated event and cleared by the Deactivate event.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return isActive;
			}
		}
        /// <summary>
        /// Write-only. Each assignment adds another handler to the control's event instead of
        /// replacing the previous one.
        /// </summary>
        public AdvancedOptionsHandler OnAdvancedOptionsClicked
        {
            set
            {
                mSwanFormCrtl.OnAdvancedOptionsHandler += value;
            }
        }
		#endregion

		#region Branding

		/// <summary>
		/// Applies branding fonts, images, colors and names. It also loads the pause and resume
		/// images and texts, and the AutoSync and send names that the menu code relies on later.
		/// </summary>
		private void DoBranding()
		{
			Branding branding = Branding.Instance;
			branding.SetFont(this);
			branding.SetFont(mMainMenu);

			branding.SetWindowIcon(this);

			mProductName = branding.GetName(Branding.NameType.ProductName);
			this.Text = mProductName;

			// Read from the online backup settings file. The literal is the default used when the
			// setting is missing.
			mConsoleURL = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.OnlineBackupSettingsFile, "OnlineBackup", "ConsoleURL", "http://console.example");
			
			branding.SetBackgroundImage(mTopPanel, Branding.ImageType.TopPanel, Branding.ColorType.LavenderBlush);

            ColorScheme colorScheme;
            // The menu color scheme and label text colors change only when a menu background image
            // was applied.
            if (branding.SetBarBackgroundImage(mMainMenu, Branding.ImageType.MenuBackground) != null)
            {
                colorScheme = branding.SetBarColorScheme(mMainMenu.ColorScheme);
                if (colorScheme != null)
                {
                    branding.SetMenuTextColor(mMainMenu);
                }
                branding.SetTextColor(mWelcomeLabel, Branding.ColorType.CornFlowerBlue);
                branding.SetTextColor(mDashboardLabel, Branding.ColorType.CornFlowerBlue);
            }

			branding.SetImage(mActionsMenu, Branding.ImageType.Menu_Actions);

			mPauseImage = branding.GetImage(Branding.ImageType.SmallMenu_Pause);
			mResumeImage = branding.GetImage(Branding.ImageType.SmallMenu_Resume);

			mPauseText = resourcesFormStrings.GetString("PauseBackupUntil.Text");
			mResumeText = resourcesFormStrings.GetString("ResumeBackup.Text");

			branding.SetImage(mPauseAllBackupsUntilMenuItem, Branding.ImageType.SmallMenu_Pause);
			branding.SetImage(mVerifyAllBackupsMenuItem, Branding.ImageType.SmallMenu_Verify);
			branding.SetImage(mReactivateBackupMenuItem, Branding.ImageType.SmallMenu_ReactivateBackup);
			branding.SetImage(mRemoveBackupMenuItem, Branding.ImageType.SmallMenu_RemoveBackup);
			branding.SetImage(mRestoreFilesMenuItem, Branding.ImageType.SmallMenu_Restore);
			branding.SetImage(mCloseMenuItem, Branding.ImageType.SmallMenu_Close);
			branding.SetImage(mSettingsMenu, Branding.ImageType.Menu_Settings);
			branding.SetImage(mAlertMenuItem, Branding.ImageType.SmallMenu_Alerts);

			branding.SetImage(mHelpMenu, Branding.ImageType.Menu_Help);
			branding.SetImage(mAccountInfoMenuItem, Branding.ImageType.SmallMenu_Account);
			branding.SetImage(mSignInMenuItem, Branding.ImageType.SmallMenu_Account);
			branding.SetImage(mRegisterMenuItem, Branding.ImageType.SmallMenu_RegisterComputer);
			branding.SetImage(mPurchaseMenuItem, Branding.ImageType.SmallMenu_Purchase);
			branding.SetImage(mSendFeedbackMenuItem, Branding.ImageType.SmallMenu_SendFeedback);
			branding.SetImage(mCheckUpdatesMenuItem, Branding.ImageType.SmallMenu_CheckForUpdates);
			branding.SetImage(mViewHelpMenuItem, Branding.ImageType.SmallMenu_ViewHelp);
			branding.SetImage(mQuickStartGuideMenuItem, Branding.ImageType.SmallMenu_QuickStartGuide);
			branding.SetImage(mAboutMenuItem, Branding.ImageType.SmallMenu_Restore);

			// The Options flag sets the initial visibility of the Products menu.
			// SetProductsMenuItems may hide it again when all of its items are hidden.
			bool visible = branding.GetValue(Branding.Config.Options, true);
			mProductsMenu.Visible = visible;
			if (mProductsMenu.Visible)
			{
				branding.SetImage(mProductsMenu, Branding.ImageType.Menu_Products);
				branding.SetImage(mProtectMultipleComputersMenuItem, Branding.ImageType.SmallMenu_ProtectMultipleComputers);
				branding.SetImage(mAutoSyncMenuItem, Branding.ImageType.SmallMenu_AutoSync);
				branding.SetImage(mGartelixSendMenuItem, Branding.ImageType.SmallMenu_GartelixSend);
			}

			mAutoSync = branding.GetName(Branding.NameType.AutoSyncCurrent);
			mGartelixSend = branding.GetName(Branding.NameType.GartelixSend);

			branding.SetBackgroundImage(mBottomPanel, Branding.ImageType.BottomPanel, Branding.ColorType.Lavender);

            // With the dashboard option on, the dashboard panel replaces the welcome panel.
            // Clicking either the label or the panel raises OpenPreferencesDashboard.
            bool showDashboardLabel = branding.GetValue(Branding.Config.UseDashboard, false);
            if (showDashboardLabel)
            {
                mDashboardLabel.Text = branding.GetName(Branding.NameType.Dashboard);
                mWelcomePanel.Visible = false;
                mDashboardLabel.Visible = true;
                mDashboardPanel.Visible = true;
                mDashboardPanel.BringToFront();
            }
		}

		#endregion

		#region Init

		/// <summary>
		/// Installs the plan, hooks the control's events, and loads the status strings. It then
		/// chooses between the initial view (no plan) and the plan view. Finally it sets the disk
		/// usage gauge and the welcome name.
		/// </summary>
		private void InitSwan(DriveItemManager driveItemManager)
		{
			DBG.INFO("SwanForm::InitSwan() - Initializing main window");

			// Runs first so that mDestination and the plan's event handlers exist before the drive
			// item below is built from mDestination.
			SetBackupPlan(mMSC);

			// Initialize controls
			mSwanFormCrtl.InitializeControls();
			// The control's Start, Resume, More Info, View Online and Restore requests all come
			// back through these handlers.
			mSwanFormCrtl.OnBackupAction += new BackupActionHander(mSwanFormCrtl_BackupAction);
			mSwanFormCrtl.OnViewInfoOnlineClicked += new ViewBackupHander(mSwanFormCrtl_ViewInfoOnlineClicked);
			mSwanFormCrtl.OnMoreInfoAction +=new MoreInfoHandler(mSwanFormCtrl_MoreInfoAction);
			mSwanFormCrtl.OnRestore += new RestoreHandler(DoRestore);

			DBG.INFO("SwanForm::InitSwan() - Initialized controls and event handlers");

			// Set Maximum Values of chart and bar
			mSwanFormCrtl.SetMaximumChartAndBarValue(100, 100);

			// Initialize status text strings
			mClickToStartText = string.Format(resourcesFormStrings.GetString("ClickStartBackup.Text"), mSwanFormCrtl.ButtonText);
			// The click-to-start text above uses the control's button text. The remaining strings
			// are plain resource lookups.
			mPreparingToBackupText = resourcesFormStrings.GetString("PreparingToBackUp.Text");
			mReadyToBackUpText = resourcesFormStrings.GetString("ReadyToBackUp.Text");
			mIdleText = resourcesFormStrings.GetString("Idle.Text");
			mPendingText = resourcesFormStrings.GetString("BackupPending.Text");
			mVerifyingText = resourcesFormStrings.GetString("Verifying.Text");
			mBackingUpText = resourcesFormStrings.GetString("BackupInProgress.Text");
			mUserInterventionText = resourcesFormStrings.GetString("UserIntervention.Text");
			mOutOfDestSpaceText = resourcesFormStrings.GetString("DestinationOutOfSpace.Text");
			mOutOfTempSpaceText = resourcesFormStrings.GetString("LocalOutOfSpace.Text");
			mOutOfSpaceErrorText = resourcesFormStrings.GetString("OutOfSpaceError.Text");
			mDestNotEnoughSpaceText = resourcesFormStrings.GetString("DestNotEnoughSpace.Text");
			mLastUpdateTimeText = resourcesFormStrings.GetString("LastUpdateTime.Text");
			mBackupCompleteText = resourcesFormStrings.GetString("BackupComplete.Text");
			mBackupToDestCompleteText = resourcesFormStrings.GetString("BackupToDestUpToDate.Text");
			mReconnectDriveText = resourcesFormStrings.GetString("ReconnectDriveMsg.Text");
			mScanningText = resourcesFormStrings.GetString("Scanning.Text");
			mPreparingToScanText = resourcesFormStrings.GetString("PreparingToScan.Text");
			mScanningInProgressText = resourcesFormStrings.GetString("ScanningInProgress.Text");
			mScanningCompleteText = resourcesFormStrings.GetString("ScanningComplete.Text");
			mQueuedRetryText = resourcesFormStrings.GetString("QueueRetry.Text");
			mSourceNotAvailable = resourcesFormStrings.GetString("SourceNotAvailable.Text");

			DBG.INFO("SwanForm::InitSwan() - Set status text strings");

			// No backup, set to initial state
			if (mMSC == null)
			{	
				// Without a plan, the reactivate item is offered. The Start button is shown, and
				// the drive list is filled from the manager.
				mReactivateBackupMenuItem.Visible = true;
				SetInitStateControls();
				PopulateDriveList(driveItemManager);
				bDestAvail = false;
				Tanagra.Utility.DBG.INFO("SwanForm::InitSwan() - No backup plans, set to initial state");
			}
				// Set pre-backup stats
			else
			{	
				// With a plan, the reactivate item is hidden, and the selected drive shows the
				// plan's destination.
				mReactivateBackupMenuItem.Visible = false;
				// The root of "folder\Gartelix" is the destination drive.
				string mDriveLetter = mDestination;
				MDriveInfo drive = new MDriveInfo(mDriveLetter);
				string driveLabel = GetDriveLabel(drive);

				// The display text is the label followed by the drive's root.
				// Example: a drive named /media/USB1/ gives "(/media/USB1/)".
				DriveItem di = new DriveItem(drive, drive.Name, string.Format("{0} ({1})", drive.Label, drive.Name), driveLabel);
				mSwanFormCrtl.SetSelectedDrive(di);
				ShowStatusImage(StatusImage.Icon_Normal);
                UpdateText(string.Empty, string.Empty);
                mSwanFormCrtl.SetDriveImage(drive.DriveType);
     
         		Tanagra.Utility.DBG.INFO("SwanForm::InitSwan() - Calling UpdateDriveInfo() ");
           
				// Connect's result decides between the backup-info view and the reconnect message
				// in UpdateDriveInfo.
				UpdateDriveInfo(mMSC.GetProvider().Connect());

				DBG.INFO("SwanForm::InitSwan() - Destination available = " + bDestAvail.ToString());
			}

			// Runs in both cases. Without a selected drive, the free space passed to the gauge is
			// 0.
			SetDiskUsageParameters();
			// Fills the welcome label from the account's first name or user name.
			SetInitOnlineInfo();
		}

		public void SetInitStateControls()
		{
			SetButtonType(ButtonType.Initial);
		}

		#region Setup Products Menu

		public void SetProductsMenuItems()
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			Image mImage = null;
			bool visible = false;
			int notVisible = 0;
		
			visible = Branding.Instance.GetValue(Branding.Config.DisplayProtectMultipleComputers, false);
			if (visible)
			{
				mProtectMultipleComputersMenuItem.Text = resourcesFormStrings.GetString("ProtectMultipleComputers.Text");
				mImage = Branding.Instance.GetImage(Branding.ImageType.SmallMenu_ProtectMultipleComputers);
				if (mImage != null)
				{
					mProtectMultipleComputersMenuItem.Image = mImage;
				}
			}
			else
			{
				mProtectMultipleComputersMenuItem.Visible = false;
				notVisible++;
			}

			visible = Branding.Instance.GetValue(Branding.Config.DisplayAutoSync, true);
			if (visible)
			{
				mAutoSyncMenuItem.Text = mAutoSync;
				Branding.Instance.SetImage(mAutoSyncMenuItem, Branding.ImageType.SmallMenu_AutoSync);
				mAutoSyncMenuItem.Visible = true;
			}
			else
			{
				mAutoSyncMenuItem.Visible = false;
				notVisible++;
			}

			visible = Branding.Instance.GetValue(Branding.Config.DisplayGartelixSend, true);
			if (visible)
			{
				mGartelixSendMenuItem.Text = mGartelixSend;
				mImage = Branding.Instance.GetImage(Branding.ImageType.SmallMenu_GartelixSend);
				if (mImage != null)
				{
					mGartelixSendMenuItem.Image = mImage;
				}
				mGartelixSendMenuItem.Visible = true;
			}
			else
			{
				mGartelixSendMenuItem.Visible = false;
				notVisible++;
			}

			// Hides the Products menu when every sub-item was hidden. The count assumes these
			// three are its only sub-items.
			if (notVisible == mProductsMenu.SubItems.Count)
			{
				mProductsMenu.Visible = false;
			}
		}

		#endregion

		/// <summary>
		/// Reads the plan's name, destination, provider type and NAS flag. It subscribes once to
		/// the status and destination events and starts the polling timer. An exception is logged,
		/// so a failure partway through leaves the later steps undone.
		/// </summary>
		private void InitializePlan()
		{
			try
			{
				if(mMSC == null)
					return;
	
				DBG.INFO("SwanForm::InitializePlan() - Initializing backup plan");

				mMSC.SetUpdateCounts(true);

				mBackupName = mMSC.GetName();
				mBackupDestinationFolder = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMSC.GetMessageSinkId().ToString(), "ProviderSettings", "dest", string.Empty);
				mProviderType = mMSC.GetProviderType();
				string key = mMSC.GetMessageSinkId().ToString();
				bBackupFromNAS = Convert.ToBoolean(Tanagra.Utility.InstanceManager.Instance.GetSettingStr(key, "Instance", "BackupFromNAS", bool.FalseString));

				DBG.INFO("SwanForm::InitializePlan() - " + string.Format("Backup name = {0}, Backup folder = {1}, provider type = {2}, job ID = {3}, backup from NAS = {4}", mBackupName, mBackupDestinationFolder, mProviderType, key, bBackupFromNAS));

				// The null checks make repeated calls, for example from HandleUIControl's Start,
				// reuse the existing subscription.
				if (mOnStatusChangedDelegate == null)
				{
					mOnStatusChangedDelegate = new EngineControllerStatusChangedHandler(mMSC_OnStatusChanged);
					mMSC.OnStatusChanged += mOnStatusChangedDelegate;
				}
				if (mOnNotifyDestinationStatusDelegate == null)
				{
					mOnNotifyDestinationStatusDelegate = new MessageSinkControllerNotifyDestinationStatusHandler(mMSC_OnNotifyDestinationStatus);
					mMSC.OnNotifyDestinationStatus += mOnNotifyDestinationStatusDelegate;
				}

				DBG.INFO("SwanForm::InitializePlan() - Set backup info event handlers");

				if (mFinishTimerInvoker == null)
				{
					mFinishTimerInvoker = new MethodInvoker(this.StartTimer);
				}
				// The designer already enables this timer. Start is called only when the timer is
				// not running.
				if (mUpdateTimer.Enabled == false)
					mUpdateTimer.Start();

				DBG.INFO("SwanForm::InitializePlan() - Started timer to update backup activities");

				// Seeds bDestAvail so that the Resume and Restore checks have a value before any
				// destination notification arrives.
				bDestAvail = mMSC.GetProvider().Connect();
			}
			catch (Exception e)
			{
				DBG.ERROR("### SwanForm::Initialize() - " + e.ToString());
			}
		}

		/// <summary>
		/// Feeds the gauge with the free space of the selected drive and the capacity of the system
		/// drive.
		/// </summary>
		private void SetDiskUsageParameters()
		{
			String systemDrive = SpecialPaths.GetSpecialPath("[SystemDrive]");
			// Adds a trailing backslash so that the path names a drive root before MDriveInfo is
			// built from it.
			if (!systemDrive.EndsWith("\\"))
				systemDrive += "\\";

			DriveItem selectedDrv = GetSelectedDrive();
			// With no drive selected, free space counts as 0.
			ulong freeSpace = Convert.ToUInt64((selectedDrv != null)?selectedDrv.Drive.FreeSpace:0);
				
			MDriveInfo mdi = new MDriveInfo(systemDrive);
			// Capacity is taken from the system drive, not the selected one.
			ulong capacity = mdi.Capacity;
			mSwanFormCrtl.SetTheDiskUsageParameters(freeSpace, capacity, Unit.Bytes);
		}

		#endregion

		#region User Interface

		public DriveItem GetSelectedDrive()
		{
			return mSwanFormCrtl.GetSelectedDrive();
		}

		// Detect Scanning Status - Update UI
		public void UpdateCounter(int count)
		{
			// Shows the drive-detection counter in the initial view. A count of 0 hides the label
			// instead of showing 0. Off the form's thread, the update is marshalled with Invoke.
			MethodInvoker setCounter = null;

            try
            {
                // The counter is shown only while no backup plan exists.
                if (mMSC != null)
                    return;

                // The same body runs either on the form's thread directly or through the delegate.
                if (this.InvokeRequired)
                {
                    if (setCounter == null)
                    {
                        setCounter = delegate()
                        {
                            if (count == 0)
                            {
                                mSwanFormCrtl.ShowCounterLabel(false);
                            }
                            else
                            {
                                mSwanFormCrtl.UpdateCounter(count);
                            }
                        };
                    }

                    // Invoke waits until the counter has been updated on the form's thread.
                    this.Invoke(setCounter);
                }
                else
                {
                    if (count == 0)
                    {
                        mSwanFormCrtl.ShowCounterLabel(false);
                    }
                    else
                    {
                        mSwanFormCrtl.UpdateCounter(count);
                    }
                }
            }
            catch (Exception e)
            {
                DBG.WARNING("### SwanForm::UpdateCounter() - " + e.ToString());
            }
        }

		/// <summary>
		/// Sums TotalBytes over the five known file-type tallies. Example: Images 100 and Documents
		/// 50 give 150. Missing keys add nothing. Any exception is swallowed, and the previous
		/// total stays.
		/// </summary>
		private void UpdateTotalBytesScanned(Hashtable ht)
		{
			UInt64 totalByes = 0;
			try
			{
				// A null or empty table leaves the previous total unchanged. Keys are the file
				// type name followed by "Tally".
				if (ht != null && ht.Count > 0)
				{
					if (ht.ContainsKey(FileType.Images + "Tally"))
					{
						TotalTally tally = ht[FileType.Images + "Tally"] as TotalTally;
						totalByes += tally.TotalBytes;
					}
					if (ht.ContainsKey(FileType.Media + "Tally"))
					{
						TotalTally tally = ht[FileType.Media + "Tally"] as TotalTally;
						totalByes += tally.TotalBytes;
					}
					if (ht.ContainsKey(FileType.Musics + "Tally"))
					{
						TotalTally tally = ht[FileType.Musics + "Tally"] as TotalTally;
						totalByes += tally.TotalBytes;
					}
					if (ht.ContainsKey(FileType.Documents + "Tally"))
					{
						TotalTally tally = ht[FileType.Documents + "Tally"] as TotalTally;
						totalByes += tally.TotalBytes;
					}
					if (ht.ContainsKey(FileType.Others + "Tally"))
					{
						TotalTally tally = ht[FileType.Others + "Tally"] as TotalTally;
						totalByes += tally.TotalBytes;
					}
					mTotalBytesScanned = totalByes;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns true when no drive is selected, so no warning appears. The check uses
		/// mTotalBytesScanned, so the total must be refreshed first, as SwanForm_UpdateFileTypes
		/// does. An exception is logged, and the method reports enough space.
		/// </summary>
		private bool EnoughSpaceAvailable(Hashtable ht)
		{
			DriveItem driveItem = GetSelectedDrive();
			if (driveItem == null)
			{
				return true;
			}

			// Every call clears the while-scanning flag, so it reflects only the latest
			// comparison.
			bool enoughSpace = true;
			mbOutOfSpaceWhileScanning = false;
			try
			{
				// Out of space means the scanned bytes exceed the selected drive's free space.
				if (mTotalBytesScanned > driveItem.Drive.FreeSpace)
				{
					enoughSpace = false;
					mbOutOfSpaceWhileScanning = true;
				}
			}
			catch(Exception e)
			{
				DBG.VERBOSE("SwanForm::EnoughSpaceAvailable() " + e.ToString());
			}
			return enoughSpace;
		}

		/// <summary>
		/// Scan callback for one file type. After the throttle, it updates the extension list and
		/// recomputes the scanned total. It warns about space only in the initial view, then
		/// refreshes the gauge and the bar for that type.
		/// </summary>
		public void SwanForm_UpdateFileTypes(FileType ft, Hashtable ht)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			// Throttle for scan callbacks. The first UPDATE_INTERVAL calls only count up. The call
			// that finds the counter at 500 resets it and redraws, so the UI refreshes once every
			// 501 calls.
			if (mUpdateCount < UPDATE_INTERVAL)   // update the UI only once every UPDATE_INTERVAL calls
			{
				mUpdateCount++;
				return;
			}
			else
			{
				mUpdateCount = 0;
			}

			// Update text label for count of detected drives (only at startup) - at this point in the code, we know that backup is scanning
			UpdateUIWhileScanning();

			// The extension list is refreshed from the same table whose tallies are summed on the
			// next line.
			mSwanFormCrtl.UpdateFileExtensions(ht);
			UpdateTotalBytesScanned(ht);

			// Update text label for insufficient disk space at destination - This occurs during scanning, where scanning is still occurring but sufficient space (on dest) has been determined
			// To Update during backup, go to UpdateView()
			if (mMSC == null && !EnoughSpaceAvailable(ht))
			{
				UpdateDestMsg(mDestNotEnoughSpaceText, ArrowAlert.Down, StatusImage.Icon_Invalid);
			}
			
			try
			{
				DriveItem driveItem = GetSelectedDrive();
				UInt64 freeSpace = (UInt64)((driveItem != null) ? driveItem.Drive.FreeSpace : 0);
				// Here the gauge's second value is the scanned total. SetDiskUsageParameters
				// passes the drive capacity in that position.
				mSwanFormCrtl.SetTheDiskUsageParameters(freeSpace, mTotalBytesScanned, Unit.Bytes);
				// Uses the same key form, ft plus "Tally", as UpdateTotalBytesScanned. A missing
				// entry gives 0, and the bar is not updated.
				TotalTally Total = ht[ft + "Tally"] as TotalTally;
				UInt64 TotalBytesFileType = Total != null ? Total.TotalBytes : 0;
				if (TotalBytesFileType > 0)
				{
					switch(ft)
					{
					case FileType.Images:
						mSwanFormCrtl.UpdateFileItem(FileType.Images, TotalBytesFileType, Unit.Bytes);
						break;
					case FileType.Media:
						mSwanFormCrtl.UpdateFileItem(FileType.Media, TotalBytesFileType, Unit.Bytes);
						break;
					case FileType.Musics:
						mSwanFormCrtl.UpdateFileItem(FileType.Musics, TotalBytesFileType, Unit.Bytes);
						break;
					case FileType.Documents:
						mSwanFormCrtl.UpdateFileItem(FileType.Documents, TotalBytesFileType, Unit.Bytes);
						break;
					case FileType.Others:
						mSwanFormCrtl.UpdateFileItem(FileType.Others, TotalBytesFileType, Unit.Bytes);
						break;
					default:
						break;
					}
				}
			}
			catch(Exception e)
			{
				DBG.VERBOSE(e.ToString());
			}
		}

		/// <summary>
		/// Clears both out-of-space flags when a scan starts and shows the loading icon. The status
		/// text changes only in the initial view.
		/// </summary>
		public void UpdateUIBeforeScanning()
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			try
			{
				// Returning here makes repeated calls in the same phase cheap and keeps the flags
				// from being cleared twice.
				if (mScanningStatus == ScanningStatus.Before)
				{
					return;
				}
				mScanningStatus = ScanningStatus.Before;

				mbOutOfSpaceWhileScanning = false;
				mbOutOfSpaceAfterScanning = false;

				ShowStatusImage(StatusImage.Icon_Loading);
				if (mMSC == null)
				{
					UpdateText(mPreparingToScanText, mClickToStartText);
				}
			}
			catch(Exception e)
			{
				DBG.VERBOSE("SwanForm::UpdateUIBeforeScanning() - " + e.ToString());
			}
		}

		private void UpdateUIWhileScanning()
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			// Missing source drives take precedence and leave mScanningStatus unchanged, so the
			// scanning view is applied on a later call once the drives return.
			if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
			{
				SetViewState(ViewState.ScanningExtendedWithSourceNotAvailable);
				return;
			}

			try
			{
				if (mScanningStatus == ScanningStatus.On)
				{
					return;
				}

				mScanningStatus = ScanningStatus.On;
                // The drive counter is hidden once scanning is under way.
                mSwanFormCrtl.ShowCounterLabel(false);

				if (mMSC == null)
				{
					ShowStatusImage(StatusImage.Icon_Loading);
					UpdateText(mScanningInProgressText, mClickToStartText);
				}
			}
			catch(Exception e)
			{
				DBG.VERBOSE("SwanForm::UpdateUIWhileScanning() - " + e.ToString());
			}
		}

		/// <summary>
		/// Applies the final scan result. Unlike the throttled callback, it sums every entry of ht
		/// rather than only the five known keys. It also casts each value to TotalTally, so any
		/// other value type ends in the logged catch.
		/// </summary>
		public void UpdateUIAfterScanning(Hashtable ht, Hashtable FileTypeCollection)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			
			// Like the while-scanning method, it defers to the source-not-available view and
			// leaves the phase unchanged.
			if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
			{
				SetViewState(ViewState.ScanningExtendedWithSourceNotAvailable);
				return;
			}

			try
			{
				// The phase is set before the totals are applied, so
				// SetBackupStateAndButtonStyle's after-scan checks see it.
				mScanningStatus = ScanningStatus.After;
				mSwanFormCrtl.ShowCounterLabel(false);

				// Backup is either already complete, this is a new backup from the get-go, or is a resumed backup
				if (mMSC == null)
				{
					ShowStatusImage(StatusImage.Icon_Normal);
					UpdateText(mScanningCompleteText, mClickToStartText);
					// This blocks the calling thread for 2 seconds so "scanning complete" stays
					// visible before "ready" replaces it.
					Thread.Sleep(2000);
					UpdateStatusText(mReadyToBackUpText);
				}

				// The extension list comes from a separate collection, not from ht.
				mSwanFormCrtl.UpdateFileExtensions(FileTypeCollection);

				// A null or empty ht skips the totals, so mRequiredSpace and mTotalBytesScanned
				// keep their earlier values.
				if (ht != null && ht.Count > 0)
				{
					UInt64 totalBytes = 0;
					DriveItem driveItem = GetSelectedDrive();
					UInt64 freeSpace = 0;
					if (driveItem != null)
					{
						freeSpace = driveItem.Drive.FreeSpace;
					}
					// Example: tallies of 300 and 200 bytes give 500, and that becomes both the
					// scanned total and the progress denominator.
					foreach (DictionaryEntry de in ht)
					{
					    totalBytes += ((TotalTally)de.Value).TotalBytes;
					}
					mTotalBytesScanned = totalBytes;
					// Kept as the denominator for the progress percentage in UpdateSpaceInfo.
					mRequiredSpace = totalBytes;

					// Update text label for insufficient disk space at destination - Scanning complete but stopped
					if (mMSC == null && driveItem != null && mTotalBytesScanned > freeSpace)
					{
						UpdateDestMsg(mDestNotEnoughSpaceText, ArrowAlert.Down, StatusImage.Icon_Invalid);
						mbOutOfSpaceAfterScanning = true;
					}
					else
					{
						mbOutOfSpaceAfterScanning = false;
						// Update text label for backup is up to date at destination - Scanning complete and already backed up, resuming/not starting
						if (mMSC != null && bAlreadyBackupComplete)
						{
							UpdateDestMsg(mBackupToDestCompleteText, ArrowAlert.Up, StatusImage.Icon_Valid);
							SetViewState(ViewState.BackUpCompleteStatsAvailable);
						}
						else
						{
							// Hide previous error label
							if (mSwanFormCrtl.DetectedDrives > 0)
							{
								ShowDestMsg(false);
								mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
							}
						}
					}
					// The bar and the gauge both get the scanned total against the selected
					// drive's free space (0 when no drive is selected).
					mSwanFormCrtl.DisplayBarMetrics(totalBytes, freeSpace, Unit.Bytes);
					mSwanFormCrtl.SetTheDiskUsageParameters(freeSpace, totalBytes, Unit.Bytes);
                    // Keys are cast to FileType here, so this table is keyed by file type, not by
                    // the "Tally" strings used during scanning.
                    foreach (DictionaryEntry de in ht)
                    {
                        mSwanFormCrtl.UpdateFileItem((FileType)de.Key, ((TotalTally)de.Value).TotalBytes, Unit.Bytes);
                    }

					// A finished backup shows stored counts and the percentage used. Otherwise
					// progress toward the new total is shown.
					if (bAlreadyBackupComplete)
					{
						UpdateBackupInfo();
					}
					else
					{
						// Show percentage complete and space for pending backup
						UpdateSpaceInfo();
					}
				}
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.VERBOSE("SwanForm::UpdateUIAfterScanning() - " + e.ToString());
			}
		}

		/// <summary>
		/// Installs or clears the plan and then passes the resulting destination to the control.
		/// Setting the same plan again does not duplicate handlers, because InitializePlan
		/// subscribes only while its stored delegates are null. ResetForm detaches and clears them
		/// when the plan is removed.
		/// </summary>
		public void SetBackupPlan(IMessageSinkController msc)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			Tanagra.Utility.DBG.INFO("SwanForm::SetBackupPlan() - Setting backup plan info");

			mMSC = msc;
			if (mMSC != null)
			{
				InitializePlan();
				// The plan name is read only for the log line below.
				string folderName = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMSC.GetMessageSinkId().ToString(), "ProviderSettings", "dest", string.Empty);
				string planName = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMSC.GetMessageSinkId().ToString(), "Instance", "User Name", string.Empty);
				// The backup always goes into a Gartelix subfolder of the configured folder.
				mDestination = Path.Combine(folderName, "Gartelix");

				DBG.INFO("SwanForm::SetBackupPlan() - " + string.Format("Folder name = {0}, Plan name = {1}, Destination = {2}", folderName, planName, mDestination));
			}
			else
			{
				// No backup plan
				mDestination = string.Empty;
				DBG.INFO("SwanForm::SetBackupPlan() - No backup plans");
			}
			// Runs in both branches, so the control shows an empty destination once the plan is
			// cleared.
			mSwanFormCrtl.UpdateDestination(mDestination);
		}

		//recursive function to determine the size of a directory
		public long GetDirSize(DirectoryInfo dir)
		{
			// Sums the file lengths in dir and, recursively, in every subdirectory. Example: a
			// 10-byte file plus a subfolder with a 5-byte file gives 15. Exceptions from
			// GetDirectories or GetFiles, such as access denied, reach the caller.
			long size = 0;
			
		    // Add subdirectory sizes.
		    DirectoryInfo[] subDirs = dir.GetDirectories();
			FileInfo[] files = dir.GetFiles();

			foreach(FileInfo file in files)
			{
				size += file.Length;
			}

			foreach (DirectoryInfo subDir in subDirs)
			{
				size += GetDirSize(subDir);
			}

			return size;
		}

		/// <summary>
		/// The drive methods in this group pass through to the control, which owns the drive list
		/// and its selection.
		/// </summary>
		public void AddDrive(DriveItem di, DriveItemManager drives)
		{
			mSwanFormCrtl.AddDrive(di, drives);
		}

		public void AddDrives(ArrayList drives)
		{
			mSwanFormCrtl.AddDrives(drives);
		}

        public void AddDrives(DriveItemManager driveItemManager)
        {
            mSwanFormCrtl.AddDrives(driveItemManager);
        }
		
		public void RemoveDrives(ArrayList drives, DriveItemManager driveItemManager)
		{
			mSwanFormCrtl.RemoveDrives(drives, driveItemManager);
		}

		public void CheckDriveList()
		{
			mSwanFormCrtl.CheckDriveList();
		}

		/// <summary>
		/// Lists every non-system drive and builds drive items from them.
		/// </summary>
		private void PopulateDriveList()
		{
			ArrayList drives = MDriveInfo.GetAllNonSystemDrives();
			PopulateDriveList(drives);
		}

		/// <summary>
		/// An empty or null list only rechecks the existing drive list. Otherwise each drive
		/// becomes a DriveItem. A drive that throws is logged and skipped, so the list can be
		/// shorter than the input.
		/// </summary>
		private void PopulateDriveList(ArrayList drives)
		{
			if (drives == null || drives.Count == 0)
			{
				CheckDriveList();
				return;
			}

			ArrayList list = new ArrayList();
			foreach (MDriveInfo drive in drives)
			{
				try
				{
					string driveLabel = GetDriveLabel(drive);
					DriveItem di = new DriveItem(drive, drive.Name, string.Format("{0} ({1})", drive.Label, drive.Name), driveLabel);
					list.Add(di);
					Tanagra.Utility.DBG.INFO("SwanForm::PopulateDriveList() - Added drive to list - " + di.Drive.ToString());
				}
				catch (Exception e)
				{
					Tanagra.Utility.DBG.ERROR("*** SwanForm::PopulateDriveList() - " + e.ToString());
				}
			}

			Tanagra.Utility.DBG.INFO("SwanForm::PopulateDriveList() - Add list of drives to combo box");
			AddDrives(list);
		}

        /// <summary>
        /// A null manager does nothing at all, unlike an empty one, which rechecks the drive list.
        /// </summary>
        private void PopulateDriveList(DriveItemManager driveItemManager)
        {
            if (driveItemManager == null)
            {
                return;
            }

            // A null or empty list only rechecks the drive list.
            if (driveItemManager.DriveItems == null || 
                (driveItemManager.DriveItems != null && driveItemManager.DriveItems.Count == 0))
            {
                CheckDriveList();
                return;
            }
            Tanagra.Utility.DBG.INFO("SwanForm::PopulateDriveList() - Add list of drives to combo box");
            AddDrives(driveItemManager);
        }


		// Text to indicate the type of drive/location
		private string GetDriveLabel(MDriveInfo drive)
		{
			// A drive without a label gets a type name. Any other drive type gets an empty string.
			if (!string.IsNullOrEmpty(drive.Label))
			{
				return drive.Label;
			}

			string label = String.Empty;
			Branding branding = Branding.Instance;
			switch (drive.DriveType)
			{
				case MDriveInfo.DeviceType.CDRom:
					label = branding.GetName(Branding.ProviderType.CDDrive);
					break;
				case MDriveInfo.DeviceType.Network:
					label = branding.GetName(Branding.ProviderType.NetworkDrive);
					break;
				case MDriveInfo.DeviceType.Removable:
					label = branding.GetName(Branding.ProviderType.FlashDrive);
					break;
			}

			return label;
		}

		#endregion

		#region UI ACTIONS

		/// <summary>
		/// Probes the destination and routes the result to the available or unavailable handler.
		/// The handler runs even when availability did not change. The destination-notification
		/// handler, by contrast, acts only on a change.
		/// </summary>
		public void CheckDestinationAvailability()
		{
			if (mMSC == null)
				return;

            bDestAvail = mMSC.GetProvider().Connect();

            if (bDestAvail)
            {
                DoUpdateDestAvail();
            }
            else
            {
                DoUpdateDestUnavail();
            }
		}

		/// <summary>
		/// Goes through DoUpdateErrorUIView, so while the backup is paused the flag drops to false
		/// but the view keeps its paused state.
		/// </summary>
		public void DoUpdateDestUnavail()
		{
			Tanagra.Utility.DBG.INFO("SwanForm::DoUpdateDestUnavail() - Status = Avail to Unavail");
			bDestAvail = false;
			DoUpdateErrorUIView(ResultCode.DestinationNotPresent, UIState.Disconnected);
		}

		/// <summary>
		/// Clearing bAlreadyBackupComplete lets the next idle tick draw the completion view again.
		/// UpdateDriveInfo(true) calls UpdateView itself, so the view is refreshed twice.
		/// </summary>
		public void DoUpdateDestAvail()
		{
			Tanagra.Utility.DBG.INFO("SwanForm::DoUpdateDestAvail() - Status = Unavail to Avail");
			ShowDestMsg(false);
			bAlreadyBackupComplete = false;
			Tanagra.Utility.DBG.INFO("SwanForm::DoUpdateDestAvail() - Calling UpdateDriveInfo() ");
			UpdateDriveInfo(true);
			UpdateView();
		}

		/// <summary>
		/// These wrappers map one UI state to one UIAction. They log exceptions so that a failure
		/// in SetBackupStateAndButtonStyle does not reach HandleUIControl's caller.
		/// </summary>
		private void DoUpdateInitalUIView()
		{
			try
			{
	            SetBackupStateAndButtonStyle(UIAction.Initialize);
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR("### SwanForm::DoUpdateInitialUIView()" + e.ToString());
			}
		}

		private void DoUpdateStartUIView()
		{
			try
			{
                SetBackupStateAndButtonStyle(UIAction.Start);
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR("### SwanForm::DoUpdateStartUIView()" + e.ToString());
			}
		}

        public void DoUpdateResumeUIView()
		{
			try
			{
                // A resume request is ignored while the status is paused. Readiness is checked
                // only after the resume view is set, so a missing destination overrides it.
                if (mMSC != null && mCurrentStatusCode != StatusCode.Paused && mCurrentStatusCode != StatusCode.PausedStop)
                {
                    SetBackupStateAndButtonStyle(UIAction.Resume);
                    bool ready = mMSC.GetProvider().ReadyToProcess(false);

                    if (!ready)
                    {
                        DoUpdateErrorUIView(ResultCode.DestinationNotPresent, UIState.Disconnected);
                    }
                }
            }
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR("### SwanForm::DoUpdateResumeUIView()" + e.ToString());
			}
		}

        public void DoUpdatePauseUIView()
		{
			try
			{
                SetBackupStateAndButtonStyle(UIAction.Pause);
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR("### SwanForm::DoUpdatePauseUIView()" + e.ToString());
			}
		}

        public void DoUpdateCompleteUIView()
        {
			try
			{
                SetBackupStateAndButtonStyle(UIAction.Completion);
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR("### SwanForm::DoUpdatePauseUIView()" + e.ToString());
			}
        }

        /// <summary>
        /// UpdateDriveInfo(false) shows the reconnect message and disables both buttons. It does
        /// nothing when there is no plan.
        /// </summary>
        public void DoUpdateErrorUIView(ResultCode result, UIState state)
		{
			try
			{
                // Only DestinationNotPresent and Success are handled. Every other result is
                // ignored.
                if (result != ResultCode.DestinationNotPresent && result != ResultCode.Success)
                {
                    return;
                }
                if (result == ResultCode.DestinationNotPresent && state == UIState.Disconnected)
                {
                    // While paused, a lost destination does not replace the paused view.
                    if (mCurrentStatusCode == StatusCode.Paused || mCurrentStatusCode == StatusCode.PausedStop)
                        return;

                    Tanagra.Utility.DBG.INFO("SwanForm::DoUpdateErrorUIView() - Calling UpdateDriveInfo() ");
                    UpdateDriveInfo(false);
                }
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.ERROR(" ## SwanForm::DoUpdateErrorUIView()" + e.ToString());
			}
		}

		/// <summary>
		/// Maps a UIState to view updates. Start also initializes the plan and opens the
		/// backup-info overlay. Error only acts on the control's current Start, Pause and Resume
		/// flags.
		/// </summary>
		public void HandleUIControl(UIState state)
		{
			MethodInvoker uiState = null;
            // The state is recorded on the calling thread before the view change runs,
            // asynchronously when a marshal is needed.
            mCurrentUIState = state;
			//the GUI's controls should update if the state has changed or if the state is manually reselected
			try
			{
				// The two branches run the same switch. Only the thread it runs on and the timing
				// differ.
				if (this.InvokeRequired)
				{
					if (uiState == null)
					{
						uiState = delegate
						{
							switch(state)
							{
								case UIState.Initial:
									DoUpdateInitalUIView();
									break;
								case UIState.Start:
									// InitializePlan runs before the Start view so that the plan's
									// handlers and timer are in place when the overlay's
									// UpdateView runs.
									InitializePlan();
									DoUpdateStartUIView();
									ShowBackupInfo();
									break;
								case UIState.Resume:
									DoUpdateResumeUIView();
									break;
								case UIState.Pause:
									DoUpdatePauseUIView();
									break;
								case UIState.Complete:
									DoUpdateCompleteUIView();
									break;
								case UIState.Error:
									if (!mSwanFormCrtl.Start && !mSwanFormCrtl.Pause && !mSwanFormCrtl.Resume)
									{
										DoUpdateErrorUIView(ResultCode.Success, UIState.Initial);
									}
									if (mSwanFormCrtl.Resume)
									{
										DoUpdateErrorUIView(ResultCode.Success, UIState.Resume);
									}
									break;
							}
						};
					}

					// BeginInvoke does not wait, so the caller returns before the view changes.
					this.BeginInvoke(uiState);
				}
				else
				{
					switch(state)
					{
						case UIState.Initial:
							DoUpdateInitalUIView();
							break;
						case UIState.Start:
							InitializePlan();
							DoUpdateStartUIView();
							ShowBackupInfo();
							break;
						case UIState.Resume:
							DoUpdateResumeUIView();
							break;
						case UIState.Pause:
							DoUpdatePauseUIView();
							break;
						case UIState.Complete:
							DoUpdateCompleteUIView();
							break;
						case UIState.Error:
							if (!mSwanFormCrtl.Start && !mSwanFormCrtl.Pause && !mSwanFormCrtl.Resume)
							{
								DoUpdateErrorUIView(ResultCode.Success, UIState.Initial);
							}
							if (mSwanFormCrtl.Resume)
							{
								DoUpdateErrorUIView(ResultCode.Success, UIState.Resume);
							}
							break;
					}
				}
			}
			catch(Exception e)
			{
				Tanagra.Utility.DBG.VERBOSE("##SwanForm:: HandleUIControl()" + e.ToString());
			}
		}

		/// <summary>
		/// The plan-only items and the reactivate item are mutually exclusive. bAllow shows pause,
		/// verify and remove, and hides reactivate.
		/// </summary>
		public void UpdateMenuOptions(bool bAllow)
		{
            mPauseAllBackupsUntilMenuItem.Visible = 
                mVerifyAllBackupsMenuItem.Visible = 
                mRemoveBackupMenuItem.Visible = bAllow;

            mReactivateBackupMenuItem.Visible = !bAllow;
		}

		#region BUTTON UI

		/// <summary>
		/// Enables or disables the backup and restore buttons together.
		/// </summary>
		private void EnableButtons(bool bEnable)
		{
			EnableButtons(bEnable, bEnable);
		}

		private void EnableButtons(bool bEnableBackup, bool bEnableRestore)
		{
			EnableBackupButton(bEnableBackup);
			EnableRestoreButton(bEnableRestore);
		}

		private void EnableBackupButton(bool bEnable)
		{
			mSwanFormCrtl.EnableBackupButton(bEnable);
		}

		private void EnableRestoreButton(bool bEnable)
		{
			mSwanFormCrtl.EnableRestoreButton(bEnable);
		}

		private void SetButtonType(ButtonType bType)
		{
			// All three mode flags are cleared first, so at most one stays set. Start mode shows
			// the Resume button type.
			mSwanFormCrtl.Start = false;
			mSwanFormCrtl.Resume = false;
			mSwanFormCrtl.Pause = false;

			switch(bType)
			{
				case ButtonType.Initial :
					mSwanFormCrtl.SwitchButton(ButtonType.Start);
					break;

				case ButtonType.Start :
					mSwanFormCrtl.Start = true;
					mSwanFormCrtl.SwitchButton(ButtonType.Resume);
					break;

				case ButtonType.Resume:
					mSwanFormCrtl.Resume = true;
					mSwanFormCrtl.SwitchButton(ButtonType.Resume);
					break;

				case ButtonType.Pause:
					mSwanFormCrtl.Pause = true;
					mSwanFormCrtl.SwitchButton(ButtonType.Pause);
					break;
			}
		}
		#endregion

		/// <summary>
		/// Applies a UIAction to the buttons, panels and alerts, then records it in mCurrentAction.
		/// Pause and Resume need a plan. Completion gives way to missing source drives. Every early
		/// return leaves mCurrentAction unchanged.
		/// </summary>
		public void SetBackupStateAndButtonStyle(UIAction action)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			// Outside pause or resume mode, an Error or Disconnected state blocks every button
			// change.
			if (mSwanFormCrtl.Pause == false && mSwanFormCrtl.Resume == false)
			{
				if(mCurrentUIState == UIState.Error || mCurrentUIState == UIState.Disconnected)
				{
					    return;
				}
			}

            // Hidden first. Only Initialize and Start show the item again.
            mReactivateBackupMenuItem.Visible = false;

			switch(action)
			{
				case UIAction.Initialize : //need to detect for small devices of registered drives.
					mReactivateBackupMenuItem.Visible = true;
					SetButtonType(ButtonType.Initial);
					ShowStatusImage(StatusImage.Icon_Normal);
					CheckDriveList();
					// append out of space warning
					if ((mScanningStatus == ScanningStatus.On && mbOutOfSpaceWhileScanning ) || (mScanningStatus ==ScanningStatus.After && mbOutOfSpaceAfterScanning))
					{
						// Shown again only for the phase in which the shortage was detected.
						UpdateDestMsg(mDestNotEnoughSpaceText, ArrowAlert.Down, StatusImage.Icon_Invalid);
					}
					Tanagra.Utility.DBG.INFO("SwanForm::SetBackupStateAndButtonStyle() - No backups, setting to Initial state");
					break;

				case UIAction.Start :
					mReactivateBackupMenuItem.Visible = true;
					SetButtonType(ButtonType.Start);
                    mSwanFormCrtl.ShowBackupProgress();

					// append out of space warning
					if (mScanningStatus == ScanningStatus.After && mbOutOfSpaceAfterScanning)
					{
						// Both branches reset the alert. The destination panel is hidden only when
						// the after-scan shortage had shown it.
						ShowDestMsg(false);
						mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
					}
					else
					{
						mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
					}

					Tanagra.Utility.DBG.INFO("SwanForm::SetBackupStateAndButtonStyle() - No backups, setting to Start Backup button");
					break;

				case UIAction.Pause :
					if (mMSC == null)
						return;

					SetButtonType(ButtonType.Pause);
					mSwanFormCrtl.ShowSpaceInfo();

					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.Down, StatusImage.Icon_Invalid);
					Tanagra.Utility.DBG.INFO("SwanForm::SetBackupStateAndButtonStyle() - Pause Backup selected, setting to Resume button");
					break;

				case UIAction.Resume:
					if (mMSC == null)
						return;

					SetButtonType(ButtonType.Resume);
					mSwanFormCrtl.ShowBackupProgress();
					ShowDestMsg(false);
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
					Tanagra.Utility.DBG.INFO("SwanForm::SetBackupStateAndButtonStyle() - Resume Backup selected, setting to Pause button");
					break;

				// Marks the control as complete and shows the space view with the up-to-date
				// banner.
				case UIAction.Completion :
					if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0) 
					{
						SetViewState(ViewState.ScanningExtendedWithSourceNotAvailable);
						return;
					}
					SetButtonType(ButtonType.Resume);
					mSwanFormCrtl.BackUpComplete = true;
					mSwanFormCrtl.ShowSpaceInfo();

					UpdateDestMsg(mBackupToDestCompleteText, ArrowAlert.Up, StatusImage.Icon_Valid);
					Tanagra.Utility.DBG.INFO("SwanForm::SetBackupStateAndButtonStyle() - Setting to Backup Complete");
					break;
			}
			mCurrentAction = action;
		}

		/// <summary>
		/// Maps a ViewState to panel, alert and button changes on the control. The state itself is
		/// not stored. Several cases enable buttons only for particular contents of the not-ready
		/// source list.
		/// </summary>
		private void SetViewState(ViewState state)
		{
			switch(state)
			{
				case ViewState.Initial :
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
					CheckDriveList();
					break;

				// The two drive-info states differ only in the icon and in whether the buttons are
				// enabled.
				case ViewState.DriveInfoNotAvailableAllowStart:
					mSwanFormCrtl.ShowDriveInfo();
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
					EnableButtons(true);
					break;

				case ViewState.ScanningOnOrBefore:
				case ViewState.DriveInfoNotAvailableDisallowStart:
					mSwanFormCrtl.ShowDriveInfo();
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Loading);
					EnableButtons(false);
					break;

				// Shows the progress view and clears any destination message.
				case ViewState.FirstOrPreviousStart:
					mSwanFormCrtl.ShowBackupProgress();
					ShowDestMsg(false);
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Progress);
					EnableButtons(true);
					break;

				case ViewState.ScanningComplete:
					mSwanFormCrtl.ShowSpaceInfo();
					UpdateBackupInfo();
					EnableButtons(true);
					break;

				case ViewState.BackUpCompleteStatsAvailable:
					mSwanFormCrtl.ShowSpaceInfo();
					UpdateBackupInfo();
					UpdateDestMsg(mBackupToDestCompleteText, ArrowAlert.Up, StatusImage.Icon_Valid);
					EnableButtons(true);
					break;

                // The space view and the hidden message are applied only when no destination
                // message is already showing, so an error stays visible.
                case ViewState.ScanningComplete_StatsAvailable_BackupPaused:
					if (!mSwanFormCrtl.DestMsgVisible)
					{
						mSwanFormCrtl.ShowSpaceInfo();
						ShowDestMsg(false);
					}

                    // The big label is compared with the scheduled text, so a scheduled pause
                    // shows a normal alert and any other pause shows a warning.
                    if (mStatusLabelText == mScheduledText)
                    {
					    mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
                    }
                    else
                    {
					    mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.Down, StatusImage.Icon_Invalid);
                    }

					EnableButtons(true);
					break;

				case ViewState.ScanningComplete_StatsAvailable_BackupActive:
					mSwanFormCrtl.ShowSpaceInfo();
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);

					// The buttons are enabled only when some source drives are missing. Otherwise
					// they are left as they were.
					if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
					{
						EnableButtons(true);
					}
					break;

				case ViewState.ScanningComplete_StatsAvailable_BackupOutOfSpaceError:
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.Down, StatusImage.Icon_Invalid, true);

					// A null list leaves the buttons unchanged; only a non-null empty list enables
					// them.
					if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count < 1)
					{
						EnableButtons(true);
					}
					break;

				case ViewState.ErrorUI:
					UpdateText(mOutOfDestSpaceText, mUserInterventionText);
					ShowDestMsg(true);
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.DownLeftNoT, StatusImage.Icon_Cancel, true);

					if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count < 1)
					{
						EnableButtons(true);
					}
					break;

				// In the initial view only the message and text change. With a plan, the buttons
				// are disabled and the owner is asked to pause until idle.
				case ViewState.ScanningExtendedWithSourceNotAvailable:
					ShowDestMsg(true);
					UpdateText(mSourceNotAvailable, mUserInterventionText);
					UpdateDestMsg(mSourceNotAvailable, ArrowAlert.Down, StatusImage.Icon_Invalid);

					if (mMSC != null)
					{
						EnableButtons(false);
						PauseOrResumeWhenSourceNotAvailable(ViewState.ScanningComplete_StatsAvailable_BackupPaused);
						mSwanFormCrtl.ShowSpaceInfo();
						UpdatePercentageUsed();
					}
					break;
			}
		}

		/// <summary>
		/// Turns the view into a pause or resume request raised to the owner. Off the form's thread
		/// it is posted with BeginInvoke, so it runs after the current call returns.
		/// </summary>
		private void PauseOrResumeWhenSourceNotAvailable(ViewState view)
		{
			if (this.InvokeRequired)
			{
				MethodInvoker pauseBackup = delegate
				{
					// The paused view maps to pause-until-idle; any other view maps to resume.
					MenuItemAction action = (view == ViewState.ScanningComplete_StatsAvailable_BackupPaused)?MenuItemAction.PauseBackupUntilSystemIsIdle:MenuItemAction.ResumeBackups;
					MenuItemEventArgs mae = new MenuItemEventArgs(action);
					mOnMenuItemAction.Invoke(this, mae);
				};
				this.BeginInvoke(pauseBackup);
			}
			else
			{
				MenuItemAction action = (view == ViewState.ScanningComplete_StatsAvailable_BackupPaused)?MenuItemAction.PauseBackupUntilSystemIsIdle:MenuItemAction.ResumeBackups;
				MenuItemEventArgs mae = new MenuItemEventArgs(action);
				mOnMenuItemAction.Invoke(this, mae);
			}
		}

		/// <summary>
		/// Updates the big label, then the small label. Each skips its redraw when its text has not
		/// changed.
		/// </summary>
		private void UpdateText(string big, string small)
		{
			try
			{
				UpdateStatusText(big);
				UpdateAdditionalText(small);
			}
			catch(Exception e)
			{
				DBG.ERROR("### SwanForm::UpdateText() - " + e.ToString());
			}
		}

		/// <summary>
		/// Exceptions from the control are swallowed after the cache has already been set, so a
		/// failed draw is not retried until the text changes.
		/// </summary>
		private void UpdateStatusText(string text)
		{
			try
			{
				if (mStatusLabelText == text)
				{
					return;
				}
				mStatusLabelText = text;
				mSwanFormCrtl.DisplayBigLabel(mStatusLabelText);
			}
			catch
			{
			}
		}

		private void UpdateAdditionalText(string text)
		{
			try
			{
				if (mAdditionalText == text)
				{
					return;
				}
				mAdditionalText = text;
				mSwanFormCrtl.DisplaySmallLabel(mAdditionalText);
			}
			catch	
			{
			}
		}

		/// <summary>
		/// Caches the visibility of the More Info link so that repeated calls do not touch the
		/// control.
		/// </summary>
		private void ShowMoreInfoLabel(bool bShow)
		{
			try
			{
				if (bShowMoreInfo == bShow)
				{
					return;
				}
				bShowMoreInfo = bShow;
				mSwanFormCrtl.ShowMoreInfoLabel(bShowMoreInfo);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Hiding also clears mDestMsgText. Showing keeps whatever text was set last.
		/// </summary>
		private void ShowDestMsg(bool bShow)
		{
			if(!bShow)
				mDestMsgText = string.Empty;
			mSwanFormCrtl.ShowDestMsgPanel(bShow);
		}

        /// <summary>
        /// The three-argument form always hides the More Info link.
        /// </summary>
        private void UpdateDestMsg(string text, ArrowAlert alert, StatusImage status)
        {
			UpdateDestMsg(text, alert, status, false);
        }
		private void UpdateDestMsg(string text, ArrowAlert alert, StatusImage status, bool showMoreInfo)
		{
			try
			{
				mDestMsgText = text;
				mSwanFormCrtl.ShowDestMsg(mDestMsgText, alert, status);
				ShowMoreInfoLabel(showMoreInfo);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Skips the switch when the image is unchanged.
		/// </summary>
		private void ShowStatusImage(StatusImage image)
		{
			if (mCurrentStatusImage == image)
			{
				return;
			}
			mSwanFormCrtl.SwitchStatusImage(image);
			mCurrentStatusImage = image;
		}

		/// <summary>
		/// Handles the control's main button. Pause is always sent as pause-until-idle. Resume
		/// needs a reachable destination. Start is refused with a message when no drive is detected
		/// or a plan already exists.
		/// </summary>
		private void mSwanFormCrtl_BackupAction(object sender, UIActionEventArgs args)
		{
			switch(args.EnumUIAction)
			{
				case UIAction.Pause:									//Pause
					MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PauseBackupUntilSystemIsIdle);
					mOnMenuItemAction.Invoke(sender, mae);
					break;
				case UIAction.Resume:								//Resume
					// Resume is refused while the destination is unavailable.
					if(!bDestAvail)
					{
                        MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ConnectDriveMsg.Text"),
                            MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
					}
					else
					{
						MenuItemEventArgs mae1 = new MenuItemEventArgs(MenuItemAction.ResumeBackups);
						mOnMenuItemAction.Invoke(sender, mae1);			
					}
					break;
				default : // Start
					try
					{
						// With no detected drive, the message is shown whether or not a plan
						// exists.
						if (mSwanFormCrtl.DetectedDrives == 0)
						{
							MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ConnectDriveMsg.Text"),
                                MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
						}
						else if(mMSC != null)
						{
							MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ActiveBackupExists.Text"),
                                MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
						}
						else
						{
							if (mOnBackupAction != null)
							{
								mOnBackupAction.Invoke(sender, args);
							}
						}
					}
					catch(Exception e)
					{
						DBG.ERROR("### SwanForm::mSwanFormCrtl_BackupAction() - " + e.ToString());
					}
					break;
			}
		}

		/// <summary>
		/// Does nothing without a plan. When unavailable, it shows the reconnect message and
		/// disables the buttons. When available, it refreshes the counts, shows drive info, clears
		/// the message, enables the buttons and runs a full UpdateView.
		/// </summary>
		private void UpdateDriveInfo(bool destAvail)
		{
			try
			{
				if (mMSC == null)
					return;
				// The destination is pushed again so the control matches the current plan before
				// the message changes.
				mSwanFormCrtl.UpdateDestination(mDestination);
				bDestAvail = destAvail;
				if (!bDestAvail)
				{
					UpdateDestMsg(mReconnectDriveText, ArrowAlert.Down, StatusImage.Icon_Invalid);
					EnableButtons(false);
					DBG.INFO("SwanForm::UpdateDriveInfo() - Drive not available for - " + mDestination);
				}
				else
				{
					UpdateBackupInfo();
					mSwanFormCrtl.ShowDriveInfo();
					ShowDestMsg(false);
					EnableButtons(true);
					UpdateView();
					DBG.INFO("SwanForm::UpdateDriveInfo() - Drive connected for " + mDestination);
				}
			}
			catch(Exception e)
			{
				DBG.ERROR("### SwanForm::UpdateDriveInfo() - " + e.ToString());
			}
		}

		private void UpdateBackupInfo()
		{
			PendingFileSizeAndCount pfi = GetPendingInfo();
			// With nothing pending, the completed view is shown; otherwise progress is shown.
			if (pfi.Count == 0)
			{
				UpdateBackedUpItems();
				UpdatePercentageUsed();
			}
			else
			{
				UpdateSpaceInfo();
			}
		}

		/// <summary>
		/// Returns 0 without a plan. The online-provider free space in UpdateView does not pass
		/// through here.
		/// </summary>
		private UInt64 GetFreeSpace()
		{
			if(mMSC == null)
				return 0;
			return mMSC.GetFreeSpace();
		}

		private void UpdateFreeSpace()
		{
			UInt64 freeSpace = GetFreeSpace();
			UpdateFreeSpace(freeSpace);
		}

		private void UpdateFreeSpace(UInt64 freeSpace)
		{
			mSwanFormCrtl.UpdateAvailableSpace(Formatter.Instance.BytesToKBMBGB(freeSpace));
		}

		private UInt64 GetUsedSpace()
		{
			if(mMSC == null)
				return 0;
			return mMSC.GetUsedSpace();
		}

		/// <summary>
		/// Uses the controller's free space, not the online-provider value that UpdateView passes
		/// to ShowBackupComplete.
		/// </summary>
		private void UpdatePercentageUsed()
		{
			UInt64 usedSpace = GetUsedSpace();
			UInt64 freeSpace = GetFreeSpace();
			UpdatePercentageUsed(usedSpace, freeSpace);
		}

		private void UpdatePercentageUsed(UInt64 usedSpace, UInt64 freeSpace)
		{
			UpdatePercentageUsed(usedSpace, freeSpace, ViewState.BackUpCompleteStatsAvailable);
		}

		private bool UpdatePercentageUsed(UInt64 usedSpace, UInt64 freeSpace, ViewState viewState)
		{
			bool success = false;

			UInt64 totalSpace = 0;
			// UInt64.MaxValue marks unlimited online storage. totalSpace stays 0 then, so the
			// percentage stays 0 and the free-space label is left as it was. Adding MaxValue to
			// usedSpace would also wrap around.
			if (freeSpace != UInt64.MaxValue)
			{
				totalSpace = usedSpace + freeSpace;
				UpdateFreeSpace(freeSpace);
			}

			int percentage = 0;

			if (totalSpace > 0)
			{
				// Example: 30 used and 70 free gives 30. With 1 used out of 1000 the cast gives 0,
				// and the next step raises it to 1, so any non-zero usage never shows as 0%.
				percentage = (int)(((float)usedSpace / (float)totalSpace) * 100);
				if (percentage == 0 && usedSpace > 0)
				{
					percentage = 1;
				}
				success = true;
			}
			// The percentage label is hidden here. The used share of the destination appears only
			// on the bar.
			mSwanFormCrtl.ShowPercentageComplete(false);
			mSwanFormCrtl.UpdateProgressBar(percentage, viewState);
			return success;
		}

		/// <summary>
		/// Returns 0 without a plan.
		/// </summary>
		private long GetBackedUpCount()
		{
			if(mMSC == null)
				return 0;
			return mMSC.GetBackedUpCount();
		}

		private BackedUpFileSizeAndCount GetBackedUpInfo()
		{
			// The lock guards the cached counts. With no plan, a fresh empty object is returned.
			lock (mLock)
			{
				if (mMSC == null)
				{
					mBackedUpFileSizeAndCount = new BackedUpFileSizeAndCount();
					return mBackedUpFileSizeAndCount;
				}
				if (mBackedUpFileSizeAndCount == null)
				{
					mBackedUpFileSizeAndCount = new BackedUpFileSizeAndCount(GetBackedUpCount(), GetUsedSpace());
				}
				else
				{
					mBackedUpFileSizeAndCount.UpdateBackedUpFileSizeAndCount(GetBackedUpCount(), GetUsedSpace());
				}
				return mBackedUpFileSizeAndCount;
			}
		}

		private void UpdateBackedUpItems()
		{
            BackedUpFileSizeAndCount bf = GetBackedUpInfo();
			UpdateBackedUpItems(bf);
		}

		/// <summary>
		/// The count is shown as plain digits and the size in the formatter's KB, MB or GB form.
		/// </summary>
		private void UpdateBackedUpItems(BackedUpFileSizeAndCount bf)
		{
			mSwanFormCrtl.UpdateBackedUpItems(bf.Count.ToString(), Formatter.Instance.BytesToKBMBGB(bf.Size));
		}

		/// <summary>
		/// Follows the same caching pattern as GetBackedUpInfo, filled from the controller's
		/// pending queue statistics.
		/// </summary>
		private PendingFileSizeAndCount GetPendingInfo()
		{
			lock (mLock)
			{
				if (mMSC == null)
				{
					mPendingFileSizeAndCount = new PendingFileSizeAndCount();
					return mPendingFileSizeAndCount;
				}
				QueueStats stats = mMSC.GetPendingQueueStats();
				long count = stats.count;
				UInt64 size = stats.bytes;
				if (mPendingFileSizeAndCount == null)
				{
					mPendingFileSizeAndCount = new PendingFileSizeAndCount(count, size);
				}
				else
				{
					mPendingFileSizeAndCount.UpdatePendingFileSizeAndCount(count, size);
				}
				return mPendingFileSizeAndCount;
			}
		}

		private void UpdatePending(PendingFileSizeAndCount pf)
		{
			// A size of 0 shows as blank rather than "0".
			string size = (pf.Size == 0)
				? string.Empty
				: Formatter.Instance.BytesToKBMBGB(pf.Size);
			mSwanFormCrtl.UpdatePending(pf.Count.ToString(), size);
		}

		/// <summary>
		/// Does nothing without a plan. It reads fresh backed-up and pending figures and shows them
		/// with the progress percentage.
		/// </summary>
		private void UpdateSpaceInfo()
		{
			if (mMSC == null)
			{
				return;
			}

			BackedUpFileSizeAndCount bf = GetBackedUpInfo();
			PendingFileSizeAndCount pf = GetPendingInfo();
			UpdateSpaceInfo(bf, pf);
		}

		private void UpdateSpaceInfo(BackedUpFileSizeAndCount bf, PendingFileSizeAndCount pf)
		{
			try
			{
				UpdateBackedUpItems(bf);
				UpdatePending(pf);

				int percentage = 0;
				if (mRequiredSpace > 0)
				{
					// Progress is backed-up bytes over the scanned total. Example: 50 of 200 gives
					// 25. It is capped at 100 because backed-up bytes can exceed the scanned
					// total. When mRequiredSpace is 0 the bar stays at 0.
					percentage = (int)(((float)bf.Size / (float)mRequiredSpace) * 100);
					if (percentage > 100)
					{
						percentage = 100;
					}
				}

				// The bar is drawn even at 0. Only the percentage label is hidden in that case.
				mSwanFormCrtl.UpdateProgressBar(percentage, ViewState.FirstOrPreviousStart);

				if (percentage > 0)
				{
					mSwanFormCrtl.UpdatePercentageComplete(percentage);
					mSwanFormCrtl.ShowPercentageComplete(true);
				}
				else
				{
					mSwanFormCrtl.ShowPercentageComplete(false);
				}
			}
			catch(Exception e)
			{
				DBG.VERBOSE("## SwanForm::DoUpdateSpaceInfo()" + e.ToString());
			}
		}

        /// <summary>
        /// Errors from the control are ignored, so one failed transfer update does not stop the
        /// rest of UpdateView.
        /// </summary>
        private void UpdateFileTransfer(string file, long size, int percentage)
        {
            try
            {
                mSwanFormCrtl.UpdateFileTransfer(file, size, percentage);
            }
            catch { }
        }

        /// <summary>
        /// A valid user goes straight to the backup page. Otherwise the account overlay opens with
        /// callbacks that open the page after a successful sign-in or account creation.
        /// </summary>
        void mSwanFormCrtl_ViewInfoOnlineClicked()
		{
			try
			{
				if (ConfigManager.Instance.IsValidUser() == true)
				{
					ShowBackupWebPage();
				}
				else
				{
					// This will display CreateAcct, then go to URL
					CheckAccount(true);
				}
			}
			catch (Exception emsg)
			{
				DBG.ERROR("### SwanForm::mSwanFormCtrl_ViewBackupClicked() - " + emsg.ToString());
			}
		}
        /// <summary>
        /// The configured overview address takes precedence. mConsoleURL is used only when that
        /// address is null or empty.
        /// </summary>
        private void ShowBackupWebPage()
        {
            string url = ConfigManager.Instance.BackupOverviewUrl;
            if (string.IsNullOrEmpty(url))
            {
				url = mConsoleURL;
			}
			InternetBrowser.LaunchBrowser(url);
			DBG.INFO("SwanForm::mSwanFormCtrl_ViewBackupClicked() - Launched " + url);
        }

		/// <summary>
		/// Opens the create-account and login overlay only for a user who is not valid, and only
		/// when it is not already the current overlay. Cancel and close on either screen remove it.
		/// </summary>
		public void CheckAccount(bool showOnlinePage)
		{
			if (ConfigManager.Instance.IsValidUser() == false)
			{
				try
				{
                    if (string.IsNullOrEmpty(mCurrentCtrlKey) || mCurrentCtrlKey != OnlineAccountCtrl.CtrlKey)
                    {
                        OnlineAccountCtrl userCtrl = new OnlineAccountCtrl(RegistrationScreens.CreateAcct);
                        userCtrl.GetCreateScreenControl().CancelClicked +=
                            new SignupCancelHandler(SwanForm_CancelClicked);
                        userCtrl.GetCreateScreenControl().Close +=
                            new SignupCloseHandler(SwanForm_CloseScreenControl);
                        userCtrl.GetCreateScreenControl().CreateUser = CreateUser;

                        userCtrl.GetLoginScreenControl().CancelClicked +=
							new LoginCancelHandler(SwanForm_CancelClicked);
                        userCtrl.GetLoginScreenControl().Close +=
                            new LoginCloseHandler(SwanForm_CloseScreenControl);
                        userCtrl.GetLoginScreenControl().LoginUser = LoginUser;
                        // Without this flag, a successful sign-in just closes the overlay and
                        // opens no page.
                        if (showOnlinePage)
                        {
							userCtrl.GetLoginScreenControl().OnSuccessfulLogin += new OnSuccessfulLoginhandler(ShowBackupWebPage);

                            userCtrl.GetCreateScreenControl().OnSuccessfulCreation += new OnSuccessfulCreationHandler(ShowBackupWebPage);
						}

                        AddUserControl(userCtrl, OnlineAccountCtrl.CtrlKey);
                    }
				}
				catch (Exception cmderr)
				{
					DBG.ERROR("### SwanForm::CheckAccount() " + cmderr.ToString());
				}
			}
		}

		/// <summary>
		/// Opens the backup-info overlay when Start is handled, then refreshes the view. Exit
		/// removes it like the other overlays.
		/// </summary>
		private void ShowBackupInfo()
		{
			Gartelix.Client.UI.SwanUserControls.BackupInfoCtrl backupInfoCtrl = new Gartelix.Client.UI.SwanUserControls.BackupInfoCtrl();
			backupInfoCtrl.ExitClicked += new Gartelix.Client.UI.SwanUserControls.BackupInfoCtrl.BackupInfoExitHandler(SwanForm_CancelClicked);
			AddUserControl(backupInfoCtrl, Gartelix.Client.UI.SwanUserControls.BackupInfoCtrl.CtrlKey);
			UpdateView();
		}

        /// <summary>
        /// Single entry point for overlays. It creates the container once, then either refocuses a
        /// control it already hosts or names, registers and shows a new one. The stopwatch only
        /// times the call for the log.
        /// </summary>
        public void AddUserControl(UserControl ctrl, string ctrlKey)
        {

            Stopwatch st = new Stopwatch();
            st.Start();
            // The container is created lazily and wired to keep itself in front and to close on
            // Alt+F4.
            if (mContainerForm == null)
            {
                mContainerForm = new ContainerForm();
                mContainerForm.OnLoseFocus += new ContainerForm.ContainerFormLostFocusDelegate(SetContainerFormToFront);
                mContainerForm.OnAltF4 += RemoveUserControl;
            }
            // A control that is already hosted is brought forward and shown again, without being
            // renamed or re-registered.
            if (mContainerForm.Contains(ctrl))
            {
                Control[] cs = mContainerForm.Controls.Find(ctrl.Name, false);
                if (cs != null)
                {
                    // Find returns an array even when nothing matches, so cs is never null here.
                    // The index assumes a control with this name is present.
                    cs[0].BringToFront();
                    ShowLightBox();
                    ShowContainerForm(cs[0]);
                    return;
                }
            }
            // The key becomes both the control name and the current key, which RemoveUserControl
            // uses to remove it.
            ctrl.Name = mCurrentCtrlKey = ctrlKey;

            // The designed size is recorded before ShowContainerForm docks the control.
            // ShowContainerForm reads the size back by name, so a control must pass through here
            // first, or the Size cast fails.
            mUserControls[ctrl.Name] = ctrl.Size;
            // The light box is shown before the container, so the container ends up above it.
            ShowLightBox();
            ShowContainerForm(ctrl);

            st.Stop();
            DBG.INFO("### step 9 - SwanForm:AddUserControl() - " + st.ElapsedMilliseconds);
        }

        public void RemoveUserControl()
		{
            // Removes the current overlay. If others remain, the first control left in the
            // container becomes current. The overlay and light box hide only when none are left.
            if (mContainerForm.Controls.ContainsKey(mCurrentCtrlKey))
            {
                mContainerForm.SuspendLayout();
                mContainerForm.Controls.RemoveByKey(mCurrentCtrlKey);
                mUserControls.Remove(mCurrentCtrlKey);
                // The size table, not the container's control count, decides whether any overlay
                // remains.
                if (mUserControls.Count == 0)
                {
                    mCurrentCtrlKey = String.Empty;
                    HideContainerForm();
                    HideLightBox();
                    Focus();
                }
                else
                {
                    // ShowContainerForm brings each added control to the front. Because
                    // BringToFront moves it to index 0, index 0 is the front-most remaining
                    // control.
                    Control control = mContainerForm.Controls[0];
                    mCurrentCtrlKey = control.Name;
                    ShowContainerForm(control);
                }
                mContainerForm.ResumeLayout();

                // Restores the button states that DoReactivate saved before it disabled them.
                if (mResetButtons)
                {
                    EnableButtons(mEnableBackup, mEnableRestore);
                    mResetButtons = false;
                }
            }
		}

        # region Light Box and Container Form

        /// <summary>
        /// Keeps the owned overlays positioned over the form while it moves.
        /// </summary>
        private void SwanForm_LocationChanged(object sender, EventArgs e)
        {
            if (mLightBoxForm != null)
            {
                // The overlays move by the same delta as the form. mStartPos must be updated
                // afterwards, so the next move is measured from here.
                mLightBoxForm.Location = new Point(
                    mLightBoxForm.Location.X + this.Location.X - mStartPos.X,
                    mLightBoxForm.Location.Y + this.Location.Y - mStartPos.Y);
            }
            if (mContainerForm != null)
            {
                mContainerForm.Location = new Point(
                    mContainerForm.Location.X + this.Location.X - mStartPos.X,
                    mContainerForm.Location.Y + this.Location.Y - mStartPos.Y);
            }
            mStartPos = this.Location;
        }

        private void SwanForm_Scroll(object sender, ScrollEventArgs e)
        {
            ReadjustLightBoxForm();
        }

        private void mUserControlPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.VerticalScroll.Visible || this.HorizontalScroll.Visible)
            {
                ReadjustLightBoxForm();            
            }
        }

        private void ReadjustLightBoxForm()
        {
        }

        /// <summary>
        /// Displays the Light Box behind the User Controls
        /// </summary>
        private void ShowLightBox()
        {
            // Created on first use and reused afterwards, like the container.
            if (mLightBoxForm == null)
            {
                mLightBoxForm = new LightBoxForm();
            }

            // Unsubscribing before subscribing keeps a single handler no matter how often the box
            // is shown.
            mLightBoxForm.OnGainFocus -= SetContainerFormToFront;
            mLightBoxForm.OnGainFocus += SetContainerFormToFront;

            // Size and Show background control
            mLightBoxForm.SetBounds(
                this.Left + GetBorderSize(),
                this.Top + GetTitleBarSize(),
                this.ClientRectangle.Width,
                this.ClientRectangle.Height);

            // Owning the light box keeps it above the main form and lets it minimize and close
            // with it.
            mLightBoxForm.Owner = this;

            mLightBoxForm.Show();
        }

        /// <summary>
        /// Called when the light box gains focus or the container loses it, so the dialog stays on
        /// top and keeps focus.
        /// </summary>
        private void SetContainerFormToFront()
        {
            mContainerForm.BringToFront();
            mContainerForm.Focus();
        }

        /// <summary>
        /// Requires mUserControls to hold the control's size under its name, which AddUserControl
        /// stores first. The handlers are re-attached on every call, so a container created here
        /// still receives them.
        /// </summary>
        private void ShowContainerForm(Control ctrl)
        {
            if (mContainerForm == null)
            {
                mContainerForm = new ContainerForm();
            }

            // The same remove-then-add pattern prevents duplicate handlers across repeated shows.
            mContainerForm.OnLoseFocus -= SetContainerFormToFront;
            mContainerForm.OnLoseFocus += SetContainerFormToFront;
            mContainerForm.OnAltF4 -= RemoveUserControl;
            mContainerForm.OnAltF4 += RemoveUserControl;
            mContainerForm.SuspendLayout();
            ctrl.Dock = DockStyle.Fill;
            // The stored design size drives both the container and the docked control. The
            // control's current size is not used.
            mContainerForm.Size = (Size)mUserControls[ctrl.Name];
            ctrl.Size = (Size)mUserControls[ctrl.Name];
            // Adding the control moves it under the container. Setting Parent afterwards points at
            // the same container.
            mContainerForm.Controls.Add(ctrl);
            ctrl.Parent = mContainerForm;
            

            // Size container form
            mContainerForm.SetBounds(
                this.Left + GetBorderSize(),
                this.Top,
                ctrl.Width,
                ctrl.Height);

            // Centres the overlay horizontally over the form, just below the title bar and menu.
            mContainerForm.Left = Location.X + (Width - ctrl.Width) / 2;
            // Example: a 500-pixel-wide form and a 400-pixel control give a 50-pixel left offset.
            // The SetBounds position above is overwritten here, and only its width and height
            // remain.
            mContainerForm.Top = Location.Y + GetTitleBarSize();

            mContainerForm.Owner = this;
            mContainerForm.AllowDeactivate = false;

            // Moves the control to index 0 of the container, which RemoveUserControl relies on to
            // pick the next current overlay.
            ctrl.BringToFront();

            mContainerForm.Invalidate();
            mContainerForm.ResumeLayout();
            
            mContainerForm.Show();
        }

        /// <summary>
        /// Allows deactivation again before hiding, which reverses ShowContainerForm's setting.
        /// </summary>
        private void HideContainerForm()
        {
            mContainerForm.AllowDeactivate = true;
            mContainerForm.Hide();
        }

        /// <summary>
        /// Get the size of the side border
        /// </summary>
        private int GetBorderSize()
        {
            int i;
            // Half the difference between the outer and client width. Example: 416 outer and 400
            // client gives an 8-pixel border. A visible vertical scroll bar is excluded from the
            // difference.
            i = (this.Size.Width - this.ClientSize.Width) / 2;
            if (this.VerticalScroll.Visible)
            {
                i = (this.Size.Width - this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / 2;
            }
            return i;
        }

        /// <summary>
        /// Gets the size of the title bar and menu (if present). This is meaured by taking the height of the form, minus the height 
        /// of the client area, minus the border size (may be optional).
        /// </summary>
        private int GetTitleBarSize()
        {
            // Example: 500 outer height, 450 client height and an 8-pixel border give 42.
            int i = this.Size.Height - this.ClientSize.Height - GetBorderSize();
            if (this.HorizontalScroll.Visible)
            {
                i = i - SystemInformation.HorizontalScrollBarHeight;
            }
            return i;
        }

        /// <summary>
        /// Hides the light box without disposing it, so ShowLightBox can reuse it.
        /// </summary>
        private void HideLightBox()
        {
            mLightBoxForm.Hide();
        }

        /// <summary>
        /// Cancel, exit and close requests from the overlays all remove the current overlay.
        /// </summary>
        private void SwanForm_CancelClicked()
		{
			RemoveUserControl();
		}

        public void SwanForm_CloseScreenControl()
        {
            RemoveUserControl();
        }

        # endregion

		/// <summary>
		/// Copy values to use in Reactivate and Restore controls.
		/// </summary>
		public void DoReactivate()
		{
			// Button states are saved so RemoveUserControl can restore them when the overlay
			// closes.
			mEnableBackup = mSwanFormCrtl.BackupButtonEnabled;
			mEnableRestore = mSwanFormCrtl.RestoreButtonEnabled;

			// The buttons stay disabled until the overlay is removed, because mResetButtons makes
			// RemoveUserControl restore the saved states.
			EnableButtons(false);
			mResetButtons = true;

            // Exit removes the overlay. DoAddBackup goes to SwanForm_AddBackup, which raises
            // OnAddBackup.
            if (string.IsNullOrEmpty(mCurrentCtrlKey) || mCurrentCtrlKey != ReactivateScreenCtrl.CtrlKey)
            {
                ReactivateScreenCtrl scrnCtrl = new ReactivateScreenCtrl(RuleTask.Reactivate);
                scrnCtrl.ExitClicked += new ReactivateExitHandler(SwanForm_CancelClicked);
                scrnCtrl.DoAddBackup += new AddBackupHandler(SwanForm_AddBackup);

                AddUserControl(scrnCtrl, ReactivateScreenCtrl.CtrlKey);
            }
		}

		public void DoRestore()
		{
			Thread.CurrentThread.CurrentUICulture = ci;

			// Restore needs either a detected drive or an existing plan whose destination is
			// available.
			if ((mMSC == null) && (mSwanFormCrtl.DetectedDrives == 0))
			{
				MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ConnectDriveMsg.Text"),
                    MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
				return;
			}
			if (mMSC != null && !bDestAvail)
			{
				MsgBox.ShowMsg(this, resourcesFormStrings.GetString("DestinationNotAvail.Text"), resourcesFormStrings.GetString("ConnectDriveMsg.Text"),
                    MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
				return;
			}
            StringBuilder path = new StringBuilder();
            // Example default name: a user named Ann gives "Ann_" followed by the localized backup
            // text.
            path.AppendFormat("{0}_{1}", Environment.UserName, resourcesFormStrings.GetString("Backup.Text"));
			// mMSC may be null here when a drive is detected but no plan exists. The restore
			// screen receives it as given.
			DoRestore(mMSC, path.ToString());

		}

        public void DoRestore(IMessageSinkController msc)
        {
            DoRestore(msc, string.Empty);
        }

        /// <summary>
        /// Makes the form visible first, then opens the restore overlay unless it is already the
        /// current one.
        /// </summary>
        public void DoRestore(IMessageSinkController msc, string defaultBackupPathName)
        {
            Visible = true;
            if (string.IsNullOrEmpty(mCurrentCtrlKey) || mCurrentCtrlKey != RestoreScreenCtrl.CtrlKey)
            {
                RestoreScreenCtrl scrnCtrl = new RestoreScreenCtrl(msc, defaultBackupPathName);
                scrnCtrl.ExitClicked += new RestoreExitHandler(SwanForm_CancelClicked);
                scrnCtrl.DoAddBackup += new AddBackupHandler(SwanForm_AddBackup);

                AddUserControl(scrnCtrl, RestoreScreenCtrl.CtrlKey);
            }
        }


		/// <summary>
		/// Shows the loading state, hands the new backup to the owner, then switches the view to
		/// Start. The buttons end up disabled whether or not a handler is attached.
		/// </summary>
		void SwanForm_AddBackup(Hashtable ruleConfig, global::ProcessingRules rules, string backupName)
		{
			if (mOnAddBackup != null)
			{
				// Switches the control's image directly, so mCurrentStatusImage keeps its previous
				// value.
				mSwanFormCrtl.SwitchStatusImage(StatusImage.Icon_Loading);
				UpdateText(mPreparingToBackupText, string.Empty);
				mOnAddBackup.Invoke(ruleConfig, rules, backupName);
				// As after Start Backup, the view takes the state of the plan that now runs.
				DoUpdateStartUIView();
			}
            // The reactivate item is hidden even when no add-backup handler is attached.
            mReactivateBackupMenuItem.Visible = false;

			EnableButtons(false);
		}

        /// <summary>
        /// The caller supplies the control. Its exit is wired here, and it is shown as an overlay
        /// unless it is already current.
        /// </summary>
        public void DoEval(EvalCtrl eval)
        {
          
            Visible = true;
            if (string.IsNullOrEmpty(mCurrentCtrlKey) || mCurrentCtrlKey != EvalCtrl.CtrlKey)
            {
                eval.ExitClicked +=
                    new EvalExitHandler(SwanForm_CancelClicked);
                AddUserControl(eval, EvalCtrl.CtrlKey);
            }
        }
    #endregion

        #region Button Events
        /// <summary>
        /// The reactivate item is made visible after the owner has handled the request.
        /// </summary>
        private void mRegisterMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.RegisterBackup);
			mOnMenuItemAction.Invoke(sender, mae);
            mReactivateBackupMenuItem.Visible = true;
		}

		private void mRemoveBackupMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.RemoveBackup);
			mOnMenuItemAction.Invoke(sender, mae);
            mReactivateBackupMenuItem.Visible = true;
		}

		/// <summary>
		/// Takes the form's status and destination handlers off the plan's controller and forgets
		/// them, so that the next plan set gets handlers of its own.
		/// </summary>
		private void DetachPlanHandlers()
		{
			// Without a plan there is nothing to unsubscribe, but the stored delegates are still
			// cleared below.
			if (mMSC != null)
			{
				try
				{
					if (mOnStatusChangedDelegate != null)
					{
						mMSC.OnStatusChanged -= mOnStatusChangedDelegate;
					}
					if (mOnNotifyDestinationStatusDelegate != null)
					{
						mMSC.OnNotifyDestinationStatus -= mOnNotifyDestinationStatusDelegate;
					}
				}
				catch
				{}
			}
			mOnStatusChangedDelegate = null;
			mOnNotifyDestinationStatusDelegate = null;
		}

		public void ResetForm(DriveItemManager driveItemManager)
		{
			Tanagra.Utility.DBG.INFO("SwanForm::ResetForm() - Backup removed, reset to display initial state");

			bAlreadyBackupComplete = false;

			bDestAvail = false;
			// Runs before mMSC is set to null, because unsubscribing needs the controller.
			DetachPlanHandlers();
			mMSC = null;
			mSwanFormCrtl.BackUpComplete = false;
			UpdateText(mReadyToBackUpText, mClickToStartText);
			mSwanFormCrtl.ShowCounterLabel(false);
			ShowDestMsg(false);
			SetViewState(ViewState.Initial);
			// The removal resumed the engine, which showed the Pause button: with no plan left the
			// button starts a new one.
			SetInitStateControls();
			// Refills the drive list for the initial view from the given manager.
			PopulateDriveList(driveItemManager);
		}

		private void mPauseAllBackupsUntilMenuItem_Click(object sender, System.EventArgs e)
		{
			// The item acts only in Resume mode, detected by its text. In pause mode the sub-items
			// carry the action.
			if (mPauseAllBackupsUntilMenuItem.Text != this.mResumeText)
			{
				return;
			}
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.ResumeBackups);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		/// <summary>
		/// The two sub-items send the two pause kinds, until system idle or manual.
		/// </summary>
		private void mSystemIdleMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PauseBackupUntilSystemIsIdle);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mResumeManuallyMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PauseBackupManually);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		/// <summary>
		/// The status text changes before the owner is told, so the label shows verifying at once.
		/// The next UpdateView tick may replace it.
		/// </summary>
		private void mVerifyAllBackupsMenuItem_Click(object sender, System.EventArgs e)
		{
			ShowStatusImage(StatusImage.Icon_Normal);
            UpdateStatusText(resourcesFormStrings.GetString("VerifyingBackup.Text"));
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.VerifyAllBackups);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		/// <summary>
		/// Uses the same checks as the Start button: a detected drive and no existing plan.
		/// </summary>
		private void mReactivateBackupMenuItem_Click(object sender, System.EventArgs e)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			if ((mMSC == null) && (mSwanFormCrtl.DetectedDrives == 0))
			{
				MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ConnectDriveMsg.Text"),
                    MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
				return;
			}

			if (mMSC != null)
			{
				MsgBox.ShowMsg(this, mProductName, resourcesFormStrings.GetString("ActiveBackupExists.Text"),
                    MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
				return;
			}

			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.ReactivateBackup);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mRestoreFilesMenuItem_Click(object sender, System.EventArgs e)
		{
			DoRestore();
		}

		/// <summary>
		/// The owner is notified before Close. FormClosing can still cancel the close while an
		/// overlay is showing, unless DoShutdown was called.
		/// </summary>
		private void mCloseMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.CloseProgram);
			mOnMenuItemAction.Invoke(sender, mae);
			this.Close();
        }

        /// <summary>
        /// Toggles the check first, then sends the action that matches the new state.
        /// </summary>
        private void mShowFileStatusMenuItem_Click(object sender, System.EventArgs e)
		{
			mShowFileStatusMenuItem.Checked = !mShowFileStatusMenuItem.Checked;
            MenuItemAction action = MenuItemAction.ShowAlertsYes;
			if (!mShowFileStatusMenuItem.Checked)
			{
				action = MenuItemAction.ShowAlertsNo;
			}
			MenuItemEventArgs mae = new MenuItemEventArgs(action);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mShowDailySummaryMenuItem_Click(object sender, System.EventArgs e)
		{
			mShowDailySummaryMenuItem.Checked = !mShowDailySummaryMenuItem.Checked;
            MenuItemAction action = MenuItemAction.DailySummaryEmailsOn;
			if (!mShowDailySummaryMenuItem.Checked)
			{
				action = MenuItemAction.DailySummaryEmailsOff;
			}
			MenuItemEventArgs mae = new MenuItemEventArgs(action);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		/// <summary>
		/// Unlike the alert items, this one does not toggle Checked. It sends the opposite of the
		/// current state, and UpdateAutoDeleteCheck sets the check from outside.
		/// </summary>
		private void mAutoDeleteMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemAction action = MenuItemAction.EnableAutoDelete;
			if (mAutoDeleteMenuItem.Checked)
			{
				action = MenuItemAction.DisableAutoDelete;
			}
			MenuItemEventArgs mae = new MenuItemEventArgs(action);
			mOnMenuItemAction.Invoke(sender, mae);
        }

		private void mProtectMultipleComputersMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.ProtectMultipleComputers);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mAutoSyncMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.AutoSync);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mGartelixSendMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.GartelixSend);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mAccountInfoMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.AccountInfo);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		/// <summary>
		/// Opens the account overlay without opening the backup page afterwards.
		/// </summary>
		private void mSignInMenuItem_Click(object sender, System.EventArgs e)
		{
			CheckAccount(false);
		}

		private void mRegisterBackupMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.RegisterBackup);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mRegisterOnlineMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.RegisterOnline);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mPurchaseBackupMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PurchaseBackup);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mPurchaseStorageMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PurchaseStorage);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mSendFeedbackMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.SendFeedback);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mCheckUpdatesMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.CheckUpdates);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mViewHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.ViewHelp);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mQuickStartGuideMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.QuickStartGuide);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void mAboutMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.About);
			mOnMenuItemAction.Invoke(sender, mae);
		}

        private void mDashboardLabel_Click(object sender, EventArgs e)
        {
            LaunchDashboard(sender, e);
        }

        private void mDashboardPanel_Click(object sender, EventArgs e)
        {
            LaunchDashboard(sender, e);
        }

        /// <summary>
        /// The dashboard label and the dashboard panel both route here.
        /// </summary>
        private void LaunchDashboard(object sender, EventArgs e)
        {
            MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.OpenPreferencesDashboard);
            mOnMenuItemAction.Invoke(sender, mae);
        }

        /// <summary>
        /// Switches the menu item to pause mode with its sub-items. The button type is set on every
        /// call, even when the text was already in pause mode.
        /// </summary>
        public void ShowPauseBackupsOption()
		{
			if (mPauseAllBackupsUntilMenuItem.Text != this.mPauseText)
			{
                mPauseAllBackupsUntilMenuItem.Text = this.mPauseText;
				mPauseAllBackupsUntilMenuItem.Image = this.mPauseImage;
                mPauseAllBackupsUntilMenuItem.ShowSubItems = true;
				DBG.INFO("SwanForm::ShowPauseBackupOption() - Displaying Pause Backup options in menu bar");
			}
            SetButtonType(ButtonType.Resume);
		}

		public void ShowResumeBackupsOption(bool bUntilSystemIdle)
		{
			// The menu mode is tracked by the item text, so repeated calls with the same mode
			// return early.
			if (mPauseAllBackupsUntilMenuItem.Text == this.mResumeText)
			{
				return;
			}
            mPauseAllBackupsUntilMenuItem.Text = this.mResumeText;
			mPauseAllBackupsUntilMenuItem.Image = this.mResumeImage;
            mPauseAllBackupsUntilMenuItem.ShowSubItems = false;

			DBG.INFO("SwanForm::ShowResumeBackupOption() - Displaying Resume Backup option in menu bar");
			// Selects the status text that UpdateView shows while paused without a pause index.
			if (bUntilSystemIdle)
			{
				if (mPauseStatusText != mPausedUntilSystemIdleText)
				{
					DBG.INFO("SwanForm::ShowResumeBackupOption() - Set Pause until System Idle status");
					mPauseStatusText = mPausedUntilSystemIdleText;
				}
			}
			else
			{
				if (mPauseStatusText != mPausedIndefinitelyText)
				{
					DBG.INFO("SwanForm::ShowResumeBackupOption() - Set Pause Indefinitely status");
					mPauseStatusText = mPausedIndefinitelyText;
				}
			}
			SetButtonType(ButtonType.Pause);
		}

		/// <summary>
		/// The check-update methods in this group only set Checked and raise no action.
		/// </summary>
		public void UpdateShowFileStatusCheck(bool bChecked)
		{
			mShowFileStatusMenuItem.Checked = bChecked;
		}

		public void UpdateShowDailySummaryCheck(bool bChecked)
		{
			mShowDailySummaryMenuItem.Checked = bChecked;
		}

		public void UpdateAutoDeleteCheck(bool bChecked)
		{
			mAutoDeleteMenuItem.Checked = bChecked;
		}

        /// <summary>
        /// Write-only. Each assignment adds another handler to the trial control's event.
        /// </summary>
        public BuyNowActionHandler OnBuyNowAction
        {
            set
            {
                mFreeTrialCtrl.OnBuyNowAction += value;
            }
        }

		public void ShowRegisterMenuOptions(bool show)
		{
			mRegisterMenuItem.Visible = show;
		}

		public void ShowPurchaseMenuOptions(bool show)
		{
			mPurchaseMenuItem.Visible = show;
		}

		public void ShowUpdatesMenuOptions(bool show)
		{
			mCheckUpdatesMenuItem.Visible = show;
		
		}

		public void ShowFreeTrialInfo(bool show)
		{
			// Hiding shrinks the form and bottom panel by the trial control's height.
			if (show == false)
			{
				if (mFreeTrialCtrl.Visible == true)
				{
					mFreeTrialCtrl.Visible = false;
					this.Height -= mFreeTrialCtrl.Height;
					mBottomPanel.Height -= mFreeTrialCtrl.Height;
				}
			}
			else
			{
                // Showing makes the registration panel visible and grows only the bottom panel by
                // its height. The form height does not change.
                if (mFreeTrialCtrl.Visible != true)
                {
				    mProductRegistrationPanel.Visible = true;
                    mBottomPanel.Height += mProductRegistrationPanel.Height;
                }
			}
		}

		public void SetFreeTrialText(string text)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			mFreeTrialCtrl.SetExpirationLabelText(text);
		}

		/// <summary>
		/// Exactly one of the account info and sign-in items is visible, chosen by whether the user
		/// is valid.
		/// </summary>
		public void UpdateAccountInfoMenuOption()
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			mAccountInfoMenuItem.Visible = ConfigManager.Instance.IsValidUser();
			mSignInMenuItem.Visible = !(mAccountInfoMenuItem.Visible);
			SetOnlineName();
		}

		public void SetOnlineName()
		{
			Thread.CurrentThread.CurrentUICulture = ci;
			// Until a name has been set, the label is still the template, so it is initialised
			// instead.
			if (mCurrentOnlineName == string.Empty)
			{
				SetInitOnlineInfo();
				return;
			}

			// The first name takes precedence. The previous name in the label text is replaced, so
			// the rest of the label keeps its formatted wording.
			if (string.IsNullOrEmpty(ConfigManager.Instance.FirstName))
			{
				mWelcomeLabel.Text = mWelcomeLabel.Text.Replace(mCurrentOnlineName, ConfigManager.Instance.UserName);
				mCurrentOnlineName = ConfigManager.Instance.UserName;
				mWelcomeLabel.Visible = true;
			}
			else
			{
				mWelcomeLabel.Text = mWelcomeLabel.Text.Replace(mCurrentOnlineName, ConfigManager.Instance.FirstName);
				mCurrentOnlineName = ConfigManager.Instance.FirstName;
				mWelcomeLabel.Visible = true;
			}
		}

		private void SetInitOnlineInfo()
		{
			string firstName = ConfigManager.Instance.FirstName;
			mCurrentOnlineName = ConfigManager.Instance.UserName;
			if (!string.IsNullOrEmpty(firstName))
			{
				mCurrentOnlineName = firstName;
			}
			if (!string.IsNullOrEmpty(mCurrentOnlineName))
			{
				// The welcome label is formatted once from its {0} template. Later name changes
				// replace the previous name with Replace.
				mWelcomeLabel.Text = string.Format(mWelcomeLabel.Text, mCurrentOnlineName);
				mWelcomeLabel.Visible = true;
			}
		}

		/// <summary>
		/// The out-of-space state shows an in-form panel with the scanned total. Other states go to
		/// OnErrorAction, and then the view is refreshed. Without a handler, nothing happens.
		/// </summary>
		public void mSwanFormCtrl_MoreInfoAction()
		{
			if (mCurrentErrorState == ErrorState.OutOfSpaceErrorOnBackup)
			{
				mSwanFormCrtl.ShowOutOfSpaceError(mTotalBytesScanned, mOutOfSpaceErrorText);
			}
			else if (mOnErrorAction != null)
			{
				mOnErrorAction.Invoke(this, mCurrentErrorState);
				UpdateView();
			}
		}
		/// <summary>
		/// Sets the alert state from intervention tasks and error counts. Intervention tasks
		/// outrank the counts. Without a plan it does nothing.
		/// </summary>
		public void ShowErrorsWarnings(int numErrors, int numWarnings)
		{
			if (mMSC == null)
				return;
			// The reconnect message is set first, and the alert logic below may replace it.
			if (!bDestAvail)
			{
				UpdateDestMsg(mReconnectDriveText, ArrowAlert.Down, StatusImage.Icon_Invalid);
			}
			
			// This requires the controller to be a ProxyMessageSinkController; any other type
			// makes the cast throw.
			ProxyMessageSinkController ac = (ProxyMessageSinkController)mMSC;
			if (ac.HUD.GetUserInterventionTaskCount() > 0)
			{
				ShowOutOfSpaceError(ac);
				return;
			}
			if (numErrors > 0 || numWarnings > 0)
			{
				mCurrentErrorState = ErrorState.ErrorsAndOrWarnings;
				mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.Down, StatusImage.Icon_Invalid);
				ShowMoreInfoLabel(true);
				SetViewState(ViewState.ScanningComplete_StatsAvailable_BackupOutOfSpaceError);
			}
			else
			{
				mCurrentErrorState = ErrorState.None;
				ShowMoreInfoLabel(false);
                // The normal alert is restored only when the backup is not paused or idle and no
                // destination message is showing.
                if (mCurrentStatusCode != StatusCode.Paused && mCurrentStatusCode != StatusCode.PausedStop &&
                    mCurrentStatusCode != StatusCode.Idle && !mSwanFormCrtl.DestMsgVisible)
				{
					mSwanFormCrtl.ShowMessageAlerts(ArrowAlert.None, StatusImage.Icon_Normal);
				}
			}
		}

		private void ShowOutOfSpaceError(ProxyMessageSinkController c)
		{
			string msg = string.Empty;
			IUserInterventionTask[] userInterventionTasks = c.HUD.GetUserInterventionTasks();
			// A destination or local out-of-space task wins and stops the loop. Any other task
			// sets UserIntervention but the scan continues. With an empty task array, msg stays
			// empty and the error state is unchanged.
			foreach (IUserInterventionTask userInterventionTask in userInterventionTasks)
			{
				if (userInterventionTask is OutOfSpaceUserInterventionTask || userInterventionTask is OutOfDestinationSpaceUserInterventionTask)
				{
					mCurrentErrorState = ErrorState.OutOfSpaceErrorOnBackup;
					msg = mOutOfDestSpaceText;
					break;
				}
				else if (userInterventionTask is OutOfLocalSpaceUserInterventionTask)
				{
					mCurrentErrorState = ErrorState.OutOfTempSpaceError;
					msg = mOutOfTempSpaceText;
					break;
				}
				else
				{
					mCurrentErrorState = ErrorState.UserIntervention;
					msg = mUserInterventionText;
				}
			}
			// The message, the error view and the More Info link are applied even when no task set
			// a message.
			UpdateDestMsg(msg, ArrowAlert.DownLeftNoT, StatusImage.Icon_Cancel);
			ShowMoreInfoLabel(true);
			SetViewState(ViewState.ErrorUI);
		}

		/// <summary>
		/// Stores the list in both the form and the control. When the list becomes empty, the view
		/// for the current scan phase is redrawn in the initial view. With a paused plan, the owner
		/// is asked to resume.
		/// </summary>
		public void UpdateSourceNotAvailable(ArrayList drivesNotReady)
		{
			mSourceDrivesNotReady = drivesNotReady;
			mSwanFormCrtl.SourceDrivesNotReady = drivesNotReady;

			if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
			{
				SetViewState(ViewState.ScanningExtendedWithSourceNotAvailable);
			}
			else
			{
				if (mMSC == null)
				{
					ShowDestMsg(false);
					EnableButtons(true);
					SetViewState(ViewState.Initial);

					switch(mScanningStatus)
					{
						case ScanningStatus.After:
							ShowStatusImage(StatusImage.Icon_Normal);
							UpdateText(mScanningCompleteText, mClickToStartText);
							UpdateStatusText(mReadyToBackUpText);
							break;
						case ScanningStatus.On:
							ShowStatusImage(StatusImage.Icon_Loading);
							UpdateText(mScanningInProgressText, mClickToStartText);
							break;
						// UpdateUIBeforeScanning returns early because the phase is already
						// Before, so only the view reset above applies here.
						case ScanningStatus.Before:
							UpdateUIBeforeScanning();
							break;
						default:
							break;
					}
				}
				else
				{
					// Only the masked Paused status asks for a resume, not PausedStop.
					if (mCurrentStatusCode == StatusCode.Paused)
					{
						PauseOrResumeWhenSourceNotAvailable(ViewState.ScanningComplete_StatsAvailable_BackupActive);
						EnableButtons(true);
					}
				}
			}
		}

		/// <summary>
		/// Runs on the form's thread through mFinishTimerInvoker. The designer sets
		/// mFinishedTimer's interval to 5000 ms.
		/// </summary>
		private void StartTimer()
		{
			mFinishedTimer.Enabled = true;
			mFinishedTimer.Start();
		}

		private void mFinishedTimer_Tick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The designer sets mUpdateTimer to 1000 ms, so the view is polled about once a second
		/// while the timer runs.
		/// </summary>
		private void mUpdateTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// The timer is stopped while UpdateView runs, so no further tick is queued during
				// a slow update. It restarts only when UpdateView returns normally; an exception
				// is logged and leaves the timer stopped.
				mUpdateTimer.Stop();
				UpdateView();
				mUpdateTimer.Start();
			}
			catch(Exception t)
			{
				DBG.WARNING(t.ToString());
			}
		}

		/// <summary>
		/// Core of the polling. It reads counts, space, status, error and warning counts and the
		/// progress text from the controller, then draws the view for the masked status. Afterwards
		/// it raises the alert, clears the forced-redraw flag, stores the backed-up count and,
		/// while copying, refreshes progress.
		/// </summary>
		public void UpdateView()
		{
			// The catch below rethrows this exception, so mUpdateTimer_Tick logs it and the timer
			// stays stopped after disposal.
			if (this.IsDisposed)
				throw new ObjectDisposedException("Object Disposed");

			if (mMSC == null)
			{
				Tanagra.Utility.DBG.VERBOSE("### SwanForm::UpdateView() - Aborting update because MessageSinkController is null");
				return;
			}
			Thread.CurrentThread.CurrentUICulture = ci;
			
			try 
			{
				// Update backup related values
				int backedUpIndex = mMSC.GetBackedUpCount();
				UInt64 usedSpace = 0;
				UInt64 freeSpace = 0;

                // For the online provider, free space comes from the account configuration rather
                // than from the controller.
                if (mProviderType == "Gartelix.Server.Providers.BackupOnline")
                {
                    // Unlimited storage is passed as UInt64.MaxValue, which UpdatePercentageUsed
                    // treats as no known total.
                    if (ConfigManager.Instance.UnlimitSpace)
                    {
                        freeSpace = UInt64.MaxValue;
                    }
                    else
                    {
                        freeSpace = ConfigManager.Instance.AvailableStorage;
                    }
                }
                else
                {
                    freeSpace = mMSC.GetFreeSpace();
                }


				usedSpace = mMSC.GetUsedSpace();

				// The raw status keeps any combined bits for the extended text and the friendly
				// strings. The masked copy drives the switch.
				StatusCode status = mMSC.GetStatus();
				int errorCount = mMSC.GetFileErrorCount();
				int warningCount = mMSC.GetFileWarningCount();
				string progress = mMSC.GetCurrentProgress();
				// The setting defaults to true, so transient warnings are hidden unless the
				// configuration turns them back on.
				if (Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, "Behavior", "HideTransientErrors", bool.TrueString)))
				{
					warningCount = 0;
				}

				// The status value can carry state bits alongside the status. Masking with
				// StatusField keeps only the status, so the single-code comparisons in the switch
				// below can match.
				mCurrentStatusCode = status & StatusCode.StatusField; // for the cases where the status is combined we need to mask off the state and get only the status
				// Leaving the paused status clears the drawn-once flag, so the next pause draws
				// its label again.
				if (mCurrentStatusCode != StatusCode.Paused)
				{
					bAlreadyPausedUntilTime = false;
				}

				// Records that completion was just cleared, so the banner can be hidden after the
				// switch.
				bool resetBackupComplete = false;
				// A non-idle status ends the completed state. resetBackupComplete hides the
				// completion message further down.
				if (mCurrentStatusCode != StatusCode.Idle && bAlreadyBackupComplete)
				{
					bAlreadyBackupComplete = false;
					resetBackupComplete = true;
				}
				if (progress != null && progress.Length > 0) // We are in a particular process
				{
					bAlreadyBackupComplete = false;
					bAlreadyPausedUntilTime = false;
				}
				string tmpStatus = string.Empty;
				bool doAlert = true;
				// The extended text goes to the small label in several cases and is compared with
				// the queued-retry text below.
				string statusText = Tanagra.DataClad.Utility.StatusCodeFormatter.GetExtendedString(status);
				// When source drives are missing, one extra error is counted so the alert shows.
				// The method returns before the status switch, so the source-missing view is not
				// overwritten.
				if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count > 0)
				{
					errorCount++;
					ShowErrorsWarnings(errorCount, warningCount);
					SetViewState(ViewState.ScanningExtendedWithSourceNotAvailable);
					return;
				}

				switch(mCurrentStatusCode)
				{	
					case StatusCode.Paused : 
					case StatusCode.PausedStop :
						// A positive pause index leads to ShowPausedUntilTime, which draws the
						// until or scheduled time once unless a status change forces a redraw.
						// Otherwise mPauseStatusText is shown with an empty small label.
						if (mMSC.GetPauseIndex() > 0)
						{
							if (!bAlreadyPausedUntilTime || bForceUpdateStatusLabel)
							{
								// Update status label to display paused backup/back up scheduled
								ShowPausedUntilTime();
							}
						}
						else
						{
							UpdateText(mPauseStatusText, string.Empty);
						}
						SetViewState(ViewState.ScanningComplete_StatsAvailable_BackupPaused);
					break;

					case StatusCode.Scanning :
						if (mScanningStatus == Gartelix.Client.UI.ScanningStatus.Before)
						{
							mSwanFormCrtl.ShowCounterLabel(false);
						}
						// Example: with a 10-character scanning text, each tick adds 2 characters:
						// 12, 14 and so on up to 40. At 40 the label falls back to the plain text,
						// and the cycle starts again.
						tmpStatus = Tanagra.DataClad.Utility.StatusCodeFormatter.ToFriendlyString(status, false);
						// While the label still starts with the scanning text and is under 40
						// characters, each tick appends " .", which animates the label. Once 40 is
						// reached, the plain text is shown again.
						if (mStatusLabelText.StartsWith(tmpStatus) && mStatusLabelText.Length < 40)
						{
							tmpStatus = mStatusLabelText + " .";
						}
						UpdateText(tmpStatus, statusText);
						SetViewState(ViewState.ScanningOnOrBefore);
						doAlert = false;
					break;

					// The small label shows the progress text. The disallow-start view shows the
					// loading icon and disables the buttons.
					case StatusCode.Waiting : 
                        tmpStatus = Tanagra.DataClad.Utility.StatusCodeFormatter.ToFriendlyString(status, false);
						UpdateText(tmpStatus, progress);
						SetViewState(ViewState.DriveInfoNotAvailableDisallowStart);
						doAlert = false;
					break;

					// Three outcomes: a progress message; the plain backing-up view when there is
					// no extended status and no destination message; or pending with the extended
					// status.
					case StatusCode.Backup :
						if (progress != null && progress.Length > 0)
						{
							// We are in a particular process
							ShowStatusMessage(progress);
						}
						else if (string.IsNullOrEmpty(statusText) && !mSwanFormCrtl.DestMsgVisible)
						{
							UpdateStatusText(mBackingUpText);
							SetViewState(ViewState.FirstOrPreviousStart);
						}
						else
						{
							UpdateText(mPendingText, statusText);
							SetViewState(ViewState.ScanningComplete);
						}
						break;

					case StatusCode.Idle :
						if (progress != null && progress.Length > 0)
						{
							// We are in a particular process
							ShowStatusMessage(progress);
						}
						else
						{
							// Completion is drawn only when the raw status reads the same as a
							// bare Idle. An empty friendly text falls back to the idle text, and
							// any other text is left as it is.
							tmpStatus = Tanagra.DataClad.Utility.StatusCodeFormatter.ToFriendlyString(status, true);

							if (tmpStatus.Equals(Tanagra.DataClad.Utility.StatusCodeFormatter.ToFriendlyString(StatusCode.Idle, true)) == true)
							{
								// The completion view is redrawn only once, unless a status change
								// forced a redraw or mForceUpdateCount equals 10.
								if (!bAlreadyBackupComplete || bForceUpdateStatusLabel || mForceUpdateCount == 10)
								{
									// Errors or warnings turn completion into the pending view.
									// That view does not set bAlreadyBackupComplete, so it is
									// redrawn each tick.
									if ((errorCount == 0) && (warningCount == 0))
									{
										ShowBackupComplete(usedSpace, freeSpace);
									}
									else
									{
										UpdateText(mPendingText, statusText);
										SetViewState(ViewState.ScanningComplete);
									}
								}
							}
							else if (tmpStatus == string.Empty)
							{
								tmpStatus = mIdleText;
								UpdateText(tmpStatus, statusText);
							}
						}

						break;

                     #region Copying

					case StatusCode.Copying :
						string file = mMSC.GetCurrentFile();
						
						if(!string.IsNullOrEmpty(file))
						{
							// The transfer line first resets to 0%, then shows the real percentage
							// when it is between 1 and 100.
							long size = mMSC.GetCurrentFileSize();

							UpdateText(mBackingUpText, string.Empty);
							UpdateFileTransfer(file, size, 0);
							int progressBar = mMSC.GetCurrentFileProgressBar();
							if(progressBar > 0 && progressBar <= 100)
							{
								UpdateFileTransfer(file, size, progressBar);
							}
							else
							{
								mSwanFormCrtl.ShowFileTransferLabel(false);

								// With progress out of range and the same backed-up count as last
								// tick, the file is shown as being verified.
								if (backedUpIndex == mPreviousFileCount)
								{
									string fileName = Path.GetFileName(file);
									
									if (fileName != null)
									{
										int fileLen = fileName.Length;
										if(fileLen > 40)
										{
											// Names longer than 40 characters are shown as the
											// first 20, then "...", then the last 20. Example: a
											// 60-character name becomes 43 characters.
											fileName = fileName.Substring(0, 20) + "..." + fileName.Substring(fileLen - 20, 20);
										}
									}
									
									UpdateText(mVerifyingText, fileName);
								}
							}
						}
						else
						{
							// Without a current file, the progress message decides the labels.
							mSwanFormCrtl.ShowFileTransferLabel(false);
							ShowStatusMessage(progress);
						}
						SetViewState(ViewState.FirstOrPreviousStart);

						break;

                    #endregion

					// Any other status shows its friendly text, or the pending text when that is
					// empty, without changing the view state.
					default :
						tmpStatus = Tanagra.DataClad.Utility.StatusCodeFormatter.ToFriendlyString(status, false);
						if (string.IsNullOrEmpty(tmpStatus))
						{
							tmpStatus = mPendingText;
						}
						UpdateText(tmpStatus, statusText);
						break;
				}

				// A queued retry counts as a warning and forces the alert, even for the states
				// that suppressed it.
				if (statusText.Equals(this.mQueuedRetryText))
				{
					doAlert = true;
					warningCount++;
				}
				// Runs after the switch so that a status leaving idle hides the up-to-date banner.
				if (resetBackupComplete)
				{
					ShowDestMsg(false);
				}
				// Scanning and Waiting skip the alert unless a queued retry forced it back on.
				if (doAlert)
				{
					ShowErrorsWarnings(errorCount, warningCount);
				}
				bForceUpdateStatusLabel = false;
				// Stored for the next tick's unchanged-count check in the Copying case.
				mPreviousFileCount = backedUpIndex;
				// Progress figures are refreshed each tick only while copying.
				if (mCurrentStatusCode == StatusCode.Copying)
				{
					UpdateSpaceInfo();
				}
                // The chart and bar controls redraw once, after all values for this tick are set.
                mSwanFormCrtl.RefreshBackupChartAndBarCtrls();
			}
			catch(ObjectDisposedException)
			{
				throw;
			}
			catch(System.Runtime.Remoting.RemotingException e)
			{
				DBG.VERBOSE("SwanForm::UpdateView() - RemotingException - " + e.ToString());
			}
			catch (Exception e)
			{
				DBG.ERROR ("### SwanForm::UpdateView() - Exception - " + e.ToString ());
			}
		}

		/// <summary>
		/// Reads the stored last update time of the plan. It returns false only when the setting is
		/// empty, so ShowBackupComplete tries again on the next tick. A plan must be set.
		/// </summary>
		private bool ShowLastUpdateTime()
		{
			bool success = false;
			string strTime = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMSC.GetMessageSinkId().ToString(), "Instance", "LastUpdateTime", string.Empty);
			if (strTime != string.Empty)
			{
				try
				{
					// A stored time that does not parse is shown as the raw string instead.
					DateTime dt = Convert.ToDateTime(strTime, CultureInfo.InvariantCulture);
					UpdateAdditionalText(string.Format(mLastUpdateTimeText, dt.ToString("G", ci)));
				}
				catch
				{
					UpdateAdditionalText(string.Format(mLastUpdateTimeText, strTime));
				}
				success = true;
			}
			return success;
		}

		/// <summary>
		/// Unlike ShowLastUpdateTime, a stored value that does not parse throws to the caller and
		/// ends in UpdateView's catch.
		/// </summary>
		private bool ShowLastScanTime()
		{
			bool success = false;

			string lastScanTime = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(mMSC.GetMessageSinkId().ToString(), "Instance", "LastScanTime", string.Empty);
			if (lastScanTime != string.Empty)
			{
				DateTime dt = Convert.ToDateTime(lastScanTime, CultureInfo.InvariantCulture);
				string dtstr = dt.ToString("G", ci);
				UpdateAdditionalText(string.Format(resourcesFormStrings.GetString("LastScanTime.Text"), dtstr));
				success = true;
			}
			return success;
		}

		/// <summary>
		/// Draws the paused or scheduled labels. The big label is the schedule or pause text, and
		/// the small label shows the last update time, then the until or scheduled time when one is
		/// stored.
		/// </summary>
		private void ShowPausedUntilTime()
		{
			string msg = string.Empty;
			StatusCode status = mMSC.GetStatus();
            // The raw status is compared here, not the masked one, so a combined status goes on to
            // the scheduled and paused-until display.
            if (status == StatusCode.Paused || status == StatusCode.PausedStop)
			{
				UpdateStatusText(mPauseStatusText);
				return;
			}
			// A scheduled plan shows the schedule text. Any other plan shows the chosen pause
			// text.
			if (mMSC.IsScheduled())
			{
				msg = mScheduledText;
			}
			else
			{
				msg = mPauseStatusText;
			}
			UpdateStatusText(msg);
			ShowLastUpdateTime();
			// With no stored time, the flag stays false, so the label is drawn again on the next
			// tick.
			string strTime = mMSC.GetPauseUntilTime();
			// Stored times are parsed with the invariant culture and shown in the branding
			// culture's "G" format.
			if (strTime != string.Empty)
			{
				DateTime dt = Convert.ToDateTime(strTime, CultureInfo.InvariantCulture);
				string dtstr = dt.ToString("G", ci);
				// For a scheduled plan, the last scan time is written first, and the scheduled
				// time then replaces it in the same small label.
				if (mMSC.IsScheduled())
				{
					ShowLastScanTime();
					UpdateAdditionalText(string.Format(resourcesFormStrings.GetString("ScheduledBackupTime.Text"), dtstr));
				}
				else
				{
					UpdateAdditionalText(string.Format(resourcesFormStrings.GetString("PausedUntil.Text"), dtstr));
				}
				// Marks the paused-until label as drawn, so UpdateView does not redraw it every
				// tick.
				bAlreadyPausedUntilTime = true;
				SetViewState(ViewState.ScanningComplete_StatsAvailable_BackupPaused);
			}
		}

		private void ShowBackupComplete(UInt64 usedSpace, UInt64 freeSpace)
		{
			UpdateStatusText(mBackupCompleteText);
			// Sets the small label to the last update time. Its result decides, with the
			// percentage, whether completion is remembered.
			bool success1 = ShowLastUpdateTime();
			bool success2 = UpdatePercentageUsed(usedSpace, freeSpace, ViewState.BackUpCompleteStatsAvailable);
			// Completion is remembered only when both the last update time and the percentage
			// could be shown. Otherwise the next tick tries again.
			bAlreadyBackupComplete = (success1 && success2);
			// The destination is probed again; when it is unreachable, only the status text and
			// percentage change.
			bool destAvail = mMSC.GetProvider().Connect();
			if (destAvail)
			{
				UpdateDestMsg(mBackupToDestCompleteText, ArrowAlert.Up, StatusImage.Icon_Valid);
				SetViewState(ViewState.BackUpCompleteStatsAvailable);
			}
		}

		/// <summary>
		/// Splits a progress message between the labels. A UNC or drive-letter path shows as the
		/// scanning text over the shortened path and returns true. Example: "C:\Users\" loses its
		/// trailing separator and shows as "C:\Users".
		/// </summary>
		private bool ShowStatusMessage(string message)
		{
			bool showProgress = true;
			string bigLabel = string.Empty;
			string smallLabel = string.Empty;
			// A bare drive root such as "C:\" has 3 characters, so it falls to the last branch and
			// becomes the big label.
			if (!string.IsNullOrEmpty(message) && message.Length > 3)
			{
				// A message counts as a path when it is UNC ("\\") or has a drive prefix (":\"
				// after the first character). The length check above guarantees that Substring(1)
				// is valid.
				if (message.StartsWith(mScanningText) || (message.StartsWith("\\\\") || message.Substring(1).StartsWith(":\\")))
				{
					if (message.StartsWith("\\\\") || message.Substring(1).StartsWith(":\\"))
					{
						int len = message.Length;
						if (message.EndsWith(Path.DirectorySeparatorChar.ToString()))
						{
							// len is decremented in place, so the truncation below uses the length
							// after the trailing separator is removed.
							message = message.Remove(len-=1);
						}
						if (len > 40)
						{
							// Same 20 + "..." + 20 shortening as for file names, giving at most 43
							// characters.
							message = message.Substring(0, 20) + "..." + message.Substring(len - 20, 20);
						}
						bigLabel = mScanningText;
						smallLabel = message;
					}
					else
					{
						// A message that starts with the scanning text but is not a path is shown
						// whole in the big label.
						showProgress = false;
						bigLabel = message;
						smallLabel = string.Empty;
					}
				}
				else
				{
					showProgress = false;
					bigLabel = message;
					smallLabel = string.Empty;
				}
			}
			else
			{
				showProgress = false;
				// Null or empty becomes the verifying text, and a message of 1 to 3 characters is
				// shown as it is.
				bigLabel = string.IsNullOrEmpty(message) ? mVerifyingText : message;
				smallLabel = string.Empty;
			}

			UpdateText(bigLabel,smallLabel);
			// The progress view is applied only when no destination message is showing, so an
			// error panel stays visible.
			if (!mSwanFormCrtl.DestMsgVisible)
			{
				SetViewState(ViewState.FirstOrPreviousStart);
			}
			return showProgress;
		}


		// EVENTS
		private void mMSC_OnNotifyDestinationStatus(object sender, NotifyDestinationStatusEventArgs e)
		{
			// Handles destination notifications from the controller. It does nothing without a
			// plan.
			if (mMSC == null)
				return;
			switch (e.Status)
			{
				// The UI acts only when availability actually changed, so repeated notifications
				// do nothing.
				case NotifyDestinationStatusEventArgs.State.LostAccess :
					// LostAccess probes again with Connect instead of trusting the notification,
					// so a destination that is still reachable changes nothing.
					bool avail = mMSC.GetProvider().Connect();
					if (avail != bDestAvail)
					{
						bDestAvail = avail;
						Tanagra.Utility.DBG.INFO("SwanForm::mMSC_OnNotifyDestinationStatus() - Status = Avail to Unavail");
						DoUpdateErrorUIView(ResultCode.DestinationNotPresent, UIState.Disconnected);
					}
					break;
				case NotifyDestinationStatusEventArgs.State.RegainAccess :
					if (bDestAvail)
					{
						return;
					}
					Tanagra.Utility.DBG.INFO("SwanForm::mMSC_OnNotifyDestinationStatus() - Status = Unavail to Avail");
					ShowDestMsg(false);
					Tanagra.Utility.DBG.INFO("SwanForm::mMsc_OnNotifyDestinationStatus() - Calling UpdateDriveInfo() ");

					// The early return above means bDestAvail is false here, so this branch only
					// sets it to true. UpdateView then refreshes the display.
					if (bDestAvail)
					    UpdateDriveInfo(true);
					else
						bDestAvail = true;
					UpdateView();
					break;
			}
		}

		/// <summary>
		/// Tracks idle transitions to drive mFinishedTimer and marks the status labels for a
		/// redraw.
		/// </summary>
		private void mMSC_OnStatusChanged(object sender, EngineControllerStatusChangedEventArgs args)
		{
			if (NotifyOnBackupFinished == false)
				return;

			// Idle is tested as a bit, so a combined status that includes Idle counts as idle.
			// bWasWaiting latches on the first non-idle status. Only after that does a return to
			// idle start the finish timer, and any later non-idle status stops it.
			if ((args.Status & StatusCode.Idle) != StatusCode.Idle)
			{
				bWasWaiting = true;
			}
			if (bWasWaiting)
			{
				if ((args.Status & StatusCode.Idle) == StatusCode.Idle)
				{
					// BeginInvoke runs StartTimer on the form's thread, because this event handler
					// is not assumed to run there.
					this.BeginInvoke(mFinishTimerInvoker);
				}
				else
				{
					mFinishedTimer.Stop();
				}
			}
			// Forces the next UpdateView to redraw the paused-until or backup-complete labels,
			// which are otherwise drawn only once.
			bForceUpdateStatusLabel = true;
		}

		private void SwanForm_Activated(object sender, System.EventArgs e)
		{
			isActive = true;
		}

		private void SwanForm_Deactivate(object sender, System.EventArgs e)
		{
			isActive = false;
		}

		private void mPurchaseMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItemEventArgs mae = new MenuItemEventArgs(MenuItemAction.PurchaseBackup);
			mOnMenuItemAction.Invoke(sender, mae);
		}

		private void SwanForm_Shown(object sender, System.EventArgs e)
		{
			this.Activate();
			base.Show();
			// Toggling TopMost raises the window above others without leaving it topmost.
			this.TopMost = true;
			this.TopMost = false;
            // Asks Windows to bring this window to the foreground through the interop wrapper. The
            // handle is passed as a 32-bit integer.
            User32.SetForegroundWindow(Handle.ToInt32());
        }

        private void SwanForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While an overlay is showing, closing the window closes the overlay instead, unless
            // DoShutdown was called.
            if (!mDoShutdown && mContainerForm != null && mContainerForm.Visible && mContainerForm.Controls.Count > 0)
            {
                e.Cancel = true;
                RemoveUserControl();
            }
        }

        /// <summary>
        /// Call this before closing to let the window close even with an overlay showing.
        /// </summary>
        public void DoShutdown()
        {
            mDoShutdown = true;
        }

        #endregion

		#region Resource cleanup
		/// <summary>
		/// Runs the cleanup only once. Timers are stopped first so that no tick reaches UpdateView
		/// during teardown. Exceptions from base.Dispose are swallowed.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if ( !IsDisposed )
			{
				try
				{
					if	( disposing )
					{
						if (this.mUpdateTimer != null)
						{
							mUpdateTimer.Enabled = false;
							mUpdateTimer.Stop();
						}
						if (this.mFinishedTimer != null )
						{
							mFinishedTimer.Enabled = false;
							mFinishedTimer.Stop();
						}

						// Disposes the designer container, which also holds the two timers.
						if ( components != null )
						{
							components.Dispose();
						}
						// Handlers are detached so the controller stops calling into a
						// disposed form.
						DetachPlanHandlers();
					}
				}
				finally
				{
					try
					{
						base.Dispose(disposing);
					}
					catch {}
				}
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds the menu bar, panels, free-trial control, SwanFormCrtl and the two timers,
		/// applies the localized resources, and wires the click and form event handlers used above.
		/// mUpdateTimer starts enabled at 1000 ms, and mFinishedTimer is set to 5000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwanForm));
            this.mMainMenu = new DevComponents.DotNetBar.Bar();
            this.mDashboardPanel = new System.Windows.Forms.Panel();
            this.mDashboardLabel = new System.Windows.Forms.Label();
            this.mWelcomePanel = new System.Windows.Forms.Panel();
            this.mWelcomeLabel = new System.Windows.Forms.Label();
            this.mActionsMenu = new DevComponents.DotNetBar.ButtonItem();
            this.mPauseAllBackupsUntilMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mSystemIdleMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mResumeManuallyMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mVerifyAllBackupsMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mRestoreFilesMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mReactivateBackupMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mRemoveBackupMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mCloseMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mSettingsMenu = new DevComponents.DotNetBar.ButtonItem();
            this.mAlertMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mShowFileStatusMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mShowDailySummaryMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mAutoDeleteMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mHelpMenu = new DevComponents.DotNetBar.ButtonItem();
            this.mAccountInfoMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mSignInMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mRegisterMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mPurchaseMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mSendFeedbackMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mCheckUpdatesMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mViewHelpMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mQuickStartGuideMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mProductsMenu = new DevComponents.DotNetBar.ButtonItem();
            this.mProtectMultipleComputersMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mAutoSyncMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mGartelixSendMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mAboutMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.mBottomPanel = new System.Windows.Forms.Panel();
            this.mProductRegistrationPanel = new System.Windows.Forms.Panel();
            this.mFreeTrialCtrl = new Gartelix.Client.UI.FreeTrial.FreeTrialCtrl();
            this.mTopPanel = new System.Windows.Forms.Panel();
            this.mMiddlePanel = new System.Windows.Forms.Panel();
            this.mSwanFormCrtl = new Gartelix.Client.UI.SwanUserControls.SwanFormCrtl();
            this.mUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.mFinishedTimer = new System.Windows.Forms.Timer(this.components);
            this.mUserControlPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.mMainMenu)).BeginInit();
            this.mMainMenu.SuspendLayout();
            this.mDashboardPanel.SuspendLayout();
            this.mWelcomePanel.SuspendLayout();
            this.mBottomPanel.SuspendLayout();
            this.mProductRegistrationPanel.SuspendLayout();
            this.mTopPanel.SuspendLayout();
            this.mMiddlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMainMenu
            // 
            resources.ApplyResources(this.mMainMenu, "mMainMenu");
            this.mMainMenu.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            this.mMainMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.BarBackground = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.BarBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.BarCaptionBackground = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.BarCaptionBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.BarCaptionInactiveText = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.mMainMenu.ColorScheme.BarCaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.BarDockedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.BarFloatingBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.BarPopupBackground = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.mMainMenu.ColorScheme.CustomizeText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.DockSiteBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.DockSiteBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ExplorerBarBackground = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ExplorerBarBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemBackground = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemBackgroundGradientAngle = 0;
            this.mMainMenu.ColorScheme.ItemCheckedBackground = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(222)))));
            this.mMainMenu.ColorScheme.ItemCheckedBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemCheckedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemCheckedText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemDisabledText = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.mMainMenu.ColorScheme.ItemExpandedBackground = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(222)))));
            this.mMainMenu.ColorScheme.ItemExpandedBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemExpandedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemExpandedShadow = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(222)))));
            this.mMainMenu.ColorScheme.ItemExpandedText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemHotBackground = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(222)))));
            this.mMainMenu.ColorScheme.ItemHotBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemHotBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemHotText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemPressedBackground = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(222)))));
            this.mMainMenu.ColorScheme.ItemPressedBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemPressedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.ItemPressedText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemSeparator = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.ItemText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mMainMenu.ColorScheme.MenuBackground = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.MenuBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.MenuBarBackground = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.MenuBarBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.MenuBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mMainMenu.ColorScheme.MenuSide = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.ColorScheme.MenuSide2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.mMainMenu.Controls.Add(this.mDashboardPanel);
            this.mMainMenu.Controls.Add(this.mWelcomePanel);
            this.mMainMenu.DockSide = DevComponents.DotNetBar.eDockSide.Top;
            this.mMainMenu.EqualButtonSize = true;
            this.mMainMenu.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mActionsMenu,
            this.mSettingsMenu,
            this.mHelpMenu});
            this.mMainMenu.ItemSpacing = 1;
            this.mMainMenu.MenuBar = true;
            this.mMainMenu.Name = "mMainMenu";
            this.mMainMenu.Stretch = true;
            this.mMainMenu.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
            this.mMainMenu.TabNavigation = true;
            this.mMainMenu.TabStop = false;
            this.mMainMenu.ThemeAware = true;
            // 
            // mDashboardPanel
            // 
            this.mDashboardPanel.Controls.Add(this.mDashboardLabel);
            this.mDashboardPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.mDashboardPanel, "mDashboardPanel");
            this.mDashboardPanel.Name = "mDashboardPanel";
            this.mDashboardPanel.Click += new System.EventHandler(this.mDashboardPanel_Click);
            // 
            // mDashboardLabel
            // 
            resources.ApplyResources(this.mDashboardLabel, "mDashboardLabel");
            this.mDashboardLabel.Name = "mDashboardLabel";
            this.mDashboardLabel.Click += new System.EventHandler(this.mDashboardLabel_Click);
            // 
            // mWelcomePanel
            // 
            this.mWelcomePanel.Controls.Add(this.mWelcomeLabel);
            resources.ApplyResources(this.mWelcomePanel, "mWelcomePanel");
            this.mWelcomePanel.Name = "mWelcomePanel";
            // 
            // mWelcomeLabel
            // 
            resources.ApplyResources(this.mWelcomeLabel, "mWelcomeLabel");
            this.mWelcomeLabel.Name = "mWelcomeLabel";
            // 
            // mActionsMenu
            // 
            this.mActionsMenu.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mActionsMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mActionsMenu.GlobalName = "mActionsMenu";
            this.mActionsMenu.HotForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mActionsMenu.Image = ((System.Drawing.Image)(resources.GetObject("mActionsMenu.Image")));
            this.mActionsMenu.ImagePaddingHorizontal = 8;
            this.mActionsMenu.Name = "mActionsMenu";
            this.mActionsMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mPauseAllBackupsUntilMenuItem,
            this.mVerifyAllBackupsMenuItem,
            this.mRestoreFilesMenuItem,
            this.mReactivateBackupMenuItem,
            this.mRemoveBackupMenuItem,
            this.mCloseMenuItem});
            resources.ApplyResources(this.mActionsMenu, "mActionsMenu");
            this.mActionsMenu.ThemeAware = true;
            // 
            // mPauseAllBackupsUntilMenuItem
            // 
            this.mPauseAllBackupsUntilMenuItem.GlobalName = "mPauseAllBackupsUntilMenuItem";
            this.mPauseAllBackupsUntilMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mPauseAllBackupsUntilMenuItem.Image")));
            this.mPauseAllBackupsUntilMenuItem.ImagePaddingHorizontal = 8;
            this.mPauseAllBackupsUntilMenuItem.Name = "mPauseAllBackupsUntilMenuItem";
            this.mPauseAllBackupsUntilMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mSystemIdleMenuItem,
            this.mResumeManuallyMenuItem});
            resources.ApplyResources(this.mPauseAllBackupsUntilMenuItem, "mPauseAllBackupsUntilMenuItem");
            this.mPauseAllBackupsUntilMenuItem.ThemeAware = true;
            this.mPauseAllBackupsUntilMenuItem.Click += new System.EventHandler(this.mPauseAllBackupsUntilMenuItem_Click);
            // 
            // mSystemIdleMenuItem
            // 
            this.mSystemIdleMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mSystemIdleMenuItem.GlobalName = "mSystemIdleMenuItem";
            this.mSystemIdleMenuItem.ImagePaddingHorizontal = 8;
            this.mSystemIdleMenuItem.Name = "mSystemIdleMenuItem";
            resources.ApplyResources(this.mSystemIdleMenuItem, "mSystemIdleMenuItem");
            this.mSystemIdleMenuItem.ThemeAware = true;
            this.mSystemIdleMenuItem.Click += new System.EventHandler(this.mSystemIdleMenuItem_Click);
            // 
            // mResumeManuallyMenuItem
            // 
            this.mResumeManuallyMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mResumeManuallyMenuItem.GlobalName = "mResumeManuallyMenuItem";
            this.mResumeManuallyMenuItem.ImagePaddingHorizontal = 8;
            this.mResumeManuallyMenuItem.Name = "mResumeManuallyMenuItem";
            resources.ApplyResources(this.mResumeManuallyMenuItem, "mResumeManuallyMenuItem");
            this.mResumeManuallyMenuItem.ThemeAware = true;
            this.mResumeManuallyMenuItem.Click += new System.EventHandler(this.mResumeManuallyMenuItem_Click);
            // 
            // mVerifyAllBackupsMenuItem
            // 
            this.mVerifyAllBackupsMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mVerifyAllBackupsMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mVerifyAllBackupsMenuItem.GlobalName = "mVerifyAllBackupsMenuItem";
            this.mVerifyAllBackupsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mVerifyAllBackupsMenuItem.Image")));
            this.mVerifyAllBackupsMenuItem.ImagePaddingHorizontal = 8;
            this.mVerifyAllBackupsMenuItem.Name = "mVerifyAllBackupsMenuItem";
            resources.ApplyResources(this.mVerifyAllBackupsMenuItem, "mVerifyAllBackupsMenuItem");
            this.mVerifyAllBackupsMenuItem.ThemeAware = true;
            this.mVerifyAllBackupsMenuItem.Click += new System.EventHandler(this.mVerifyAllBackupsMenuItem_Click);
            // 
            // mRestoreFilesMenuItem
            // 
            this.mRestoreFilesMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mRestoreFilesMenuItem.Image")));
            this.mRestoreFilesMenuItem.ImagePaddingHorizontal = 8;
            this.mRestoreFilesMenuItem.Name = "mRestoreFilesMenuItem";
            resources.ApplyResources(this.mRestoreFilesMenuItem, "mRestoreFilesMenuItem");
            this.mRestoreFilesMenuItem.ThemeAware = true;
            this.mRestoreFilesMenuItem.Click += new System.EventHandler(this.mRestoreFilesMenuItem_Click);
            // 
            // mReactivateBackupMenuItem
            // 
            this.mReactivateBackupMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mReactivateBackupMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mReactivateBackupMenuItem.GlobalName = "mReactivateBackupMenuItem";
            this.mReactivateBackupMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mReactivateBackupMenuItem.Image")));
            this.mReactivateBackupMenuItem.ImagePaddingHorizontal = 8;
            this.mReactivateBackupMenuItem.Name = "mReactivateBackupMenuItem";
            resources.ApplyResources(this.mReactivateBackupMenuItem, "mReactivateBackupMenuItem");
            this.mReactivateBackupMenuItem.ThemeAware = true;
            this.mReactivateBackupMenuItem.Click += new System.EventHandler(this.mReactivateBackupMenuItem_Click);
            // 
            // mRemoveBackupMenuItem
            // 
            this.mRemoveBackupMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mRemoveBackupMenuItem.Image")));
            this.mRemoveBackupMenuItem.ImagePaddingHorizontal = 8;
            this.mRemoveBackupMenuItem.Name = "mRemoveBackupMenuItem";
            resources.ApplyResources(this.mRemoveBackupMenuItem, "mRemoveBackupMenuItem");
            this.mRemoveBackupMenuItem.ThemeAware = true;
            this.mRemoveBackupMenuItem.Click += new System.EventHandler(this.mRemoveBackupMenuItem_Click);
            // 
            // mCloseMenuItem
            // 
            this.mCloseMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mCloseMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mCloseMenuItem.GlobalName = "mCloseMenuItem";
            this.mCloseMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mCloseMenuItem.Image")));
            this.mCloseMenuItem.ImagePaddingHorizontal = 8;
            this.mCloseMenuItem.Name = "mCloseMenuItem";
            resources.ApplyResources(this.mCloseMenuItem, "mCloseMenuItem");
            this.mCloseMenuItem.ThemeAware = true;
            this.mCloseMenuItem.Click += new System.EventHandler(this.mCloseMenuItem_Click);
            // 
            // mSettingsMenu
            // 
            this.mSettingsMenu.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mSettingsMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mSettingsMenu.GlobalName = "mSettingsMenu";
            this.mSettingsMenu.HotForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mSettingsMenu.Image = ((System.Drawing.Image)(resources.GetObject("mSettingsMenu.Image")));
            this.mSettingsMenu.ImagePaddingHorizontal = 8;
            this.mSettingsMenu.Name = "mSettingsMenu";
            this.mSettingsMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mAlertMenuItem,
            this.mAutoDeleteMenuItem});
            resources.ApplyResources(this.mSettingsMenu, "mSettingsMenu");
            this.mSettingsMenu.ThemeAware = true;
            // 
            // mAlertMenuItem
            // 
            this.mAlertMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mAlertMenuItem.GlobalName = "mAlertMenuItem";
            this.mAlertMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mAlertMenuItem.Image")));
            this.mAlertMenuItem.ImagePaddingHorizontal = 8;
            this.mAlertMenuItem.Name = "mAlertMenuItem";
            this.mAlertMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mShowFileStatusMenuItem,
            this.mShowDailySummaryMenuItem});
            resources.ApplyResources(this.mAlertMenuItem, "mAlertMenuItem");
            this.mAlertMenuItem.ThemeAware = true;
            // 
            // mShowFileStatusMenuItem
            // 
            this.mShowFileStatusMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mShowFileStatusMenuItem.GlobalName = "mShowFileStatusMenuItem";
            this.mShowFileStatusMenuItem.ImagePaddingHorizontal = 8;
            this.mShowFileStatusMenuItem.Name = "mShowFileStatusMenuItem";
            resources.ApplyResources(this.mShowFileStatusMenuItem, "mShowFileStatusMenuItem");
            this.mShowFileStatusMenuItem.ThemeAware = true;
            this.mShowFileStatusMenuItem.Click += new System.EventHandler(this.mShowFileStatusMenuItem_Click);
            // 
            // mShowDailySummaryMenuItem
            // 
            this.mShowDailySummaryMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mShowDailySummaryMenuItem.GlobalName = "mShowDailySummaryMenuItem";
            this.mShowDailySummaryMenuItem.ImagePaddingHorizontal = 8;
            this.mShowDailySummaryMenuItem.Name = "mShowDailySummaryMenuItem";
            resources.ApplyResources(this.mShowDailySummaryMenuItem, "mShowDailySummaryMenuItem");
            this.mShowDailySummaryMenuItem.ThemeAware = true;
            this.mShowDailySummaryMenuItem.Click += new System.EventHandler(this.mShowDailySummaryMenuItem_Click);
            // 
            // mAutoDeleteMenuItem
            // 
            this.mAutoDeleteMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mAutoDeleteMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAutoDeleteMenuItem.GlobalName = "mAutoDeleteMenuItem";
            this.mAutoDeleteMenuItem.ImagePaddingHorizontal = 8;
            this.mAutoDeleteMenuItem.Name = "mAutoDeleteMenuItem";
            resources.ApplyResources(this.mAutoDeleteMenuItem, "mAutoDeleteMenuItem");
            this.mAutoDeleteMenuItem.ThemeAware = true;
            this.mAutoDeleteMenuItem.Visible = false;
            this.mAutoDeleteMenuItem.Click += new System.EventHandler(this.mAutoDeleteMenuItem_Click);
            // 
            // mHelpMenu
            // 
            this.mHelpMenu.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mHelpMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mHelpMenu.GlobalName = "mHelpMenu";
            this.mHelpMenu.HotForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mHelpMenu.Image = ((System.Drawing.Image)(resources.GetObject("mHelpMenu.Image")));
            this.mHelpMenu.ImagePaddingHorizontal = 8;
            this.mHelpMenu.Name = "mHelpMenu";
            this.mHelpMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mAccountInfoMenuItem,
            this.mSignInMenuItem,
            this.mRegisterMenuItem,
            this.mPurchaseMenuItem,
            this.mSendFeedbackMenuItem,
            this.mCheckUpdatesMenuItem,
            this.mViewHelpMenuItem,
            this.mQuickStartGuideMenuItem,
            this.mProductsMenu,
            this.mAboutMenuItem});
            resources.ApplyResources(this.mHelpMenu, "mHelpMenu");
            this.mHelpMenu.ThemeAware = true;
            // 
            // mAccountInfoMenuItem
            // 
            this.mAccountInfoMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mAccountInfoMenuItem.Image")));
            this.mAccountInfoMenuItem.ImagePaddingHorizontal = 8;
            this.mAccountInfoMenuItem.Name = "mAccountInfoMenuItem";
            resources.ApplyResources(this.mAccountInfoMenuItem, "mAccountInfoMenuItem");
            this.mAccountInfoMenuItem.ThemeAware = true;
            this.mAccountInfoMenuItem.Visible = false;
            this.mAccountInfoMenuItem.Click += new System.EventHandler(this.mAccountInfoMenuItem_Click);
            // 
            // mSignInMenuItem
            // 
            this.mSignInMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mSignInMenuItem.Image")));
            this.mSignInMenuItem.ImagePaddingHorizontal = 8;
            this.mSignInMenuItem.Name = "mSignInMenuItem";
            resources.ApplyResources(this.mSignInMenuItem, "mSignInMenuItem");
            this.mSignInMenuItem.ThemeAware = true;
            this.mSignInMenuItem.Visible = false;
            this.mSignInMenuItem.Click += new System.EventHandler(this.mSignInMenuItem_Click);
            // 
            // mRegisterMenuItem
            // 
            this.mRegisterMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mRegisterMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRegisterMenuItem.GlobalName = "mRegisterMenuItem";
            this.mRegisterMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mRegisterMenuItem.Image")));
            this.mRegisterMenuItem.ImagePaddingHorizontal = 8;
            this.mRegisterMenuItem.Name = "mRegisterMenuItem";
            resources.ApplyResources(this.mRegisterMenuItem, "mRegisterMenuItem");
            this.mRegisterMenuItem.ThemeAware = true;
            this.mRegisterMenuItem.Click += new System.EventHandler(this.mRegisterMenuItem_Click);
            // 
            // mPurchaseMenuItem
            // 
            this.mPurchaseMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mPurchaseMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mPurchaseMenuItem.GlobalName = "mPurchaseMenuItem";
            this.mPurchaseMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mPurchaseMenuItem.Image")));
            this.mPurchaseMenuItem.ImagePaddingHorizontal = 8;
            this.mPurchaseMenuItem.Name = "mPurchaseMenuItem";
            resources.ApplyResources(this.mPurchaseMenuItem, "mPurchaseMenuItem");
            this.mPurchaseMenuItem.ThemeAware = true;
            this.mPurchaseMenuItem.Click += new System.EventHandler(this.mPurchaseMenuItem_Click);
            // 
            // mSendFeedbackMenuItem
            // 
            this.mSendFeedbackMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mSendFeedbackMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mSendFeedbackMenuItem.GlobalName = "mSendFeedbackMenuItem";
            this.mSendFeedbackMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mSendFeedbackMenuItem.Image")));
            this.mSendFeedbackMenuItem.ImagePaddingHorizontal = 8;
            this.mSendFeedbackMenuItem.Name = "mSendFeedbackMenuItem";
            resources.ApplyResources(this.mSendFeedbackMenuItem, "mSendFeedbackMenuItem");
            this.mSendFeedbackMenuItem.ThemeAware = true;
            this.mSendFeedbackMenuItem.Click += new System.EventHandler(this.mSendFeedbackMenuItem_Click);
            // 
            // mCheckUpdatesMenuItem
            // 
            this.mCheckUpdatesMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mCheckUpdatesMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mCheckUpdatesMenuItem.GlobalName = "mCheckUpdatesMenuItem";
            this.mCheckUpdatesMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mCheckUpdatesMenuItem.Image")));
            this.mCheckUpdatesMenuItem.ImagePaddingHorizontal = 8;
            this.mCheckUpdatesMenuItem.Name = "mCheckUpdatesMenuItem";
            resources.ApplyResources(this.mCheckUpdatesMenuItem, "mCheckUpdatesMenuItem");
            this.mCheckUpdatesMenuItem.ThemeAware = true;
            this.mCheckUpdatesMenuItem.Click += new System.EventHandler(this.mCheckUpdatesMenuItem_Click);
            // 
            // mViewHelpMenuItem
            // 
            this.mViewHelpMenuItem.ImagePaddingHorizontal = 8;
            this.mViewHelpMenuItem.Name = "mViewHelpMenuItem";
            resources.ApplyResources(this.mViewHelpMenuItem, "mViewHelpMenuItem");
            this.mViewHelpMenuItem.ThemeAware = true;
            this.mViewHelpMenuItem.Click += new System.EventHandler(this.mViewHelpMenuItem_Click);
            // 
            // mQuickStartGuideMenuItem
            // 
            this.mQuickStartGuideMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mQuickStartGuideMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mQuickStartGuideMenuItem.GlobalName = "mViewHelpMenuItem";
            this.mQuickStartGuideMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mQuickStartGuideMenuItem.Image")));
            this.mQuickStartGuideMenuItem.ImagePaddingHorizontal = 8;
            this.mQuickStartGuideMenuItem.Name = "mQuickStartGuideMenuItem";
            resources.ApplyResources(this.mQuickStartGuideMenuItem, "mQuickStartGuideMenuItem");
            this.mQuickStartGuideMenuItem.ThemeAware = true;
            this.mQuickStartGuideMenuItem.Click += new System.EventHandler(this.mQuickStartGuideMenuItem_Click);
            // 
            // mProductsMenu
            // 
            this.mProductsMenu.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mProductsMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mProductsMenu.GlobalName = "mProductsMenu";
            this.mProductsMenu.Image = ((System.Drawing.Image)(resources.GetObject("mProductsMenu.Image")));
            this.mProductsMenu.ImagePaddingHorizontal = 8;
            this.mProductsMenu.Name = "mProductsMenu";
            this.mProductsMenu.PersonalizedMenus = DevComponents.DotNetBar.ePersonalizedMenus.DisplayOnHover;
            this.mProductsMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mProtectMultipleComputersMenuItem,
            this.mAutoSyncMenuItem,
            this.mGartelixSendMenuItem});
            resources.ApplyResources(this.mProductsMenu, "mProductsMenu");
            this.mProductsMenu.ThemeAware = true;
            // 
            // mProtectMultipleComputersMenuItem
            // 
            this.mProtectMultipleComputersMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mProtectMultipleComputersMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mProtectMultipleComputersMenuItem.GlobalName = "mProtectMultipleComputersMenuItem";
            this.mProtectMultipleComputersMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mProtectMultipleComputersMenuItem.Image")));
            this.mProtectMultipleComputersMenuItem.ImagePaddingHorizontal = 8;
            this.mProtectMultipleComputersMenuItem.Name = "mProtectMultipleComputersMenuItem";
            resources.ApplyResources(this.mProtectMultipleComputersMenuItem, "mProtectMultipleComputersMenuItem");
            this.mProtectMultipleComputersMenuItem.ThemeAware = true;
            this.mProtectMultipleComputersMenuItem.Click += new System.EventHandler(this.mProtectMultipleComputersMenuItem_Click);
            // 
            // mAutoSyncMenuItem
            // 
            this.mAutoSyncMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mAutoSyncMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAutoSyncMenuItem.GlobalName = "mAutoSyncMenuItem";
            this.mAutoSyncMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mAutoSyncMenuItem.Image")));
            this.mAutoSyncMenuItem.ImagePaddingHorizontal = 8;
            this.mAutoSyncMenuItem.Name = "mAutoSyncMenuItem";
            this.mAutoSyncMenuItem.ThemeAware = true;
            this.mAutoSyncMenuItem.Click += new System.EventHandler(this.mAutoSyncMenuItem_Click);
            // 
            // mGartelixSendMenuItem
            // 
            this.mGartelixSendMenuItem.ImagePaddingHorizontal = 8;
            this.mGartelixSendMenuItem.Name = "mGartelixSendMenuItem";
            this.mGartelixSendMenuItem.ThemeAware = true;
            this.mGartelixSendMenuItem.Click += new System.EventHandler(this.mGartelixSendMenuItem_Click);
            // 
            // mAboutMenuItem
            // 
            this.mAboutMenuItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.mAboutMenuItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAboutMenuItem.GlobalName = "mAboutMenuItem";
            this.mAboutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mAboutMenuItem.Image")));
            this.mAboutMenuItem.ImagePaddingHorizontal = 8;
            this.mAboutMenuItem.Name = "mAboutMenuItem";
            resources.ApplyResources(this.mAboutMenuItem, "mAboutMenuItem");
            this.mAboutMenuItem.ThemeAware = true;
            this.mAboutMenuItem.Click += new System.EventHandler(this.mAboutMenuItem_Click);
            // 
            // mBottomPanel
            // 
            resources.ApplyResources(this.mBottomPanel, "mBottomPanel");
            this.mBottomPanel.BackColor = System.Drawing.Color.Lavender;
            this.mBottomPanel.Controls.Add(this.mProductRegistrationPanel);
            this.mBottomPanel.Name = "mBottomPanel";
            // 
            // mProductRegistrationPanel
            // 
            this.mProductRegistrationPanel.Controls.Add(this.mFreeTrialCtrl);
            resources.ApplyResources(this.mProductRegistrationPanel, "mProductRegistrationPanel");
            this.mProductRegistrationPanel.Name = "mProductRegistrationPanel";
            // 
            // mFreeTrialCtrl
            // 
            this.mFreeTrialCtrl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mFreeTrialCtrl, "mFreeTrialCtrl");
            this.mFreeTrialCtrl.Name = "mFreeTrialCtrl";
            // 
            // mTopPanel
            // 
            this.mTopPanel.Controls.Add(this.mMainMenu);
            resources.ApplyResources(this.mTopPanel, "mTopPanel");
            this.mTopPanel.Name = "mTopPanel";
            // 
            // mMiddlePanel
            // 
            this.mMiddlePanel.Controls.Add(this.mSwanFormCrtl);
            resources.ApplyResources(this.mMiddlePanel, "mMiddlePanel");
            this.mMiddlePanel.Name = "mMiddlePanel";
            // 
            // mSwanFormCrtl
            // 
            resources.ApplyResources(this.mSwanFormCrtl, "mSwanFormCrtl");
            this.mSwanFormCrtl.BackColor = System.Drawing.Color.Transparent;
            this.mSwanFormCrtl.BackUpComplete = false;
            this.mSwanFormCrtl.Name = "mSwanFormCrtl";
            this.mSwanFormCrtl.Pause = false;
            this.mSwanFormCrtl.Resume = false;
            this.mSwanFormCrtl.Start = false;
            // 
            // mUpdateTimer
            // 
            this.mUpdateTimer.Enabled = true;
            this.mUpdateTimer.Interval = 1000;
            this.mUpdateTimer.Tick += new System.EventHandler(this.mUpdateTimer_Tick);
            // 
            // mFinishedTimer
            // 
            this.mFinishedTimer.Interval = 5000;
            // 
            // mUserControlPanel
            // 
            resources.ApplyResources(this.mUserControlPanel, "mUserControlPanel");
            this.mUserControlPanel.Name = "mUserControlPanel";
            // 
            // SwanForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.mMiddlePanel);
            this.Controls.Add(this.mTopPanel);
            this.Controls.Add(this.mBottomPanel);
            this.Controls.Add(this.mUserControlPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "SwanForm";
            this.Deactivate += new System.EventHandler(this.SwanForm_Deactivate);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.SwanForm_Scroll);
            this.Shown += new System.EventHandler(this.SwanForm_Shown);
            this.Activated += new System.EventHandler(this.SwanForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SwanForm_FormClosing);
            this.LocationChanged += new System.EventHandler(this.SwanForm_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mMainMenu)).EndInit();
            this.mMainMenu.ResumeLayout(false);
            this.mDashboardPanel.ResumeLayout(false);
            this.mWelcomePanel.ResumeLayout(false);
            this.mBottomPanel.ResumeLayout(false);
            this.mProductRegistrationPanel.ResumeLayout(false);
            this.mTopPanel.ResumeLayout(false);
            this.mMiddlePanel.ResumeLayout(false);
            this.mMiddlePanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        #region Member Variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The status control that nearly every method above drives. It also owns the drive list,
        /// the buttons and the progress displays.
        /// </summary>
        SwanFormCrtl mSwanFormCrtl;
        Panel mUserControlPanel;
        ButtonItem mGartelixSendMenuItem;
        ButtonItem mViewHelpMenuItem;
        Panel mProductRegistrationPanel;
        private Gartelix.Client.UI.FreeTrial.FreeTrialCtrl mFreeTrialCtrl;
        private Bar mMainMenu;
        private ButtonItem mActionsMenu;
        private Panel mWelcomePanel;
        private Label mWelcomeLabel;
        private ButtonItem mPauseAllBackupsUntilMenuItem;
        private ButtonItem mSystemIdleMenuItem;
        private ButtonItem mResumeManuallyMenuItem;
        private ButtonItem mVerifyAllBackupsMenuItem;
        private ButtonItem mReactivateBackupMenuItem;
        private ButtonItem mCloseMenuItem;
        private ButtonItem mSettingsMenu;
        private ButtonItem mAlertMenuItem;
        private ButtonItem mShowFileStatusMenuItem;
        private ButtonItem mShowDailySummaryMenuItem;
        private ButtonItem mAutoDeleteMenuItem;
        private ButtonItem mHelpMenu;
        private ButtonItem mAccountInfoMenuItem;
        private ButtonItem mSignInMenuItem;
        private ButtonItem mRegisterMenuItem;
        private ButtonItem mPurchaseMenuItem;
        private ButtonItem mSendFeedbackMenuItem;
        private ButtonItem mCheckUpdatesMenuItem;
        private ButtonItem mQuickStartGuideMenuItem;
        private ButtonItem mAboutMenuItem;
        private Panel mBottomPanel;
        private Panel mTopPanel;
        private Panel mMiddlePanel;
        private ButtonItem mRemoveBackupMenuItem;
        private ButtonItem mRestoreFilesMenuItem;
        private System.Windows.Forms.Timer mUpdateTimer;
        private System.Windows.Forms.Timer mFinishedTimer;
        private ButtonItem mProductsMenu;
        private ButtonItem mProtectMultipleComputersMenuItem;
        private ButtonItem mAutoSyncMenuItem;
        private Panel mDashboardPanel;
        private Label mDashboardLabel;

        #endregion
    }
}
