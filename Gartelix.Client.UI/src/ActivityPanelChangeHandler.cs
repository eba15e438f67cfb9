using System;

namespace Gartelix.Client.UI
{
	/// <summary>
    /// Defines the method that will handle the activity panel events.
    /// </summary>
    public delegate void ActivityPanelChangeHandler(object sender, ProcessingRules rules);

    /// <summary>
    /// Defines the method that will handle the AddBackup events.
    /// </summary>
    public delegate void AddBackupHandler(System.Collections.Hashtable ruleConfig, ProcessingRules rules, string backupName);

    /// <summary>
    /// This event handles when an excluded path needs to be added to the Include rules instead 
    /// of being updated in the Excluded Rules
    /// </summary>
    public delegate bool AddExcludedFolderToIncludeEventHandler(object sender, string folder);

    /// <summary>
    /// Add a new locaiton rule from the Add Path rule panel
    /// </summary>
    public delegate void AddPathToRulesActionHandler(object sender, AddPathRuleActionEventArgs args);

    /// <summary>
	/// Defines the method that will handle the AddToRules events.
	/// </summary>
	public delegate void AddToRulesActionHandler( object sender, AddRuleActionEventArgs args );

    /// <summary>
    /// Defines the method that will handle the Advanced Options events.
    /// </summary>
    public delegate void AdvancedOptionsHandler(object sender);

    /// <summary>
    /// ArrowAlert Enum.
    /// </summary>
    public enum ArrowAlert
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Success
        /// </summary>
        Success = 1, 
        /// <summary>
        /// Alert
        /// </summary>
        Alert = 2,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 3, 
        /// <summary>
        /// Error
        /// </summary>
        Error = 4,
        /// <summary>
        /// Names the main window passes for the values above.
        /// </summary>
        None = Normal, Up = Success, Down = Warning, DownLeftNoT = Error
    }

    /// <summary>
    /// Defines the method that will handle the Backup events.
    /// </summary>
    public delegate void BackupActionHander(object sender, UIActionEventArgs args);

    /// <summary>
    /// Enum for the given bar color options.
    /// </summary>
    public enum BarColor
    {
        /// <summary>
        /// Enum for backing up.
        /// </summary>
        BackingUp = 0, 
        /// <summary>
        /// Enum for backup completed.
        /// </summary>
        BackupComplete = 1, 
        /// <summary>
        /// Enum for error.
        /// </summary>
        Error = 2, 
        /// <summary>
        /// Enum for pause.
        /// </summary>
        Pause = 3
    }

    /// <summary>
    /// Enum for the possible values of a ButtonType.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Represents Initial.
        /// </summary>
        Initial = 0, 
        /// <summary>
        /// Represents Start.
        /// </summary>
        Start = 1, 
        /// <summary>
        ///Represents Pause.
        /// </summary>
        Pause = 2, 
        /// <summary>
        /// Represents Resume.
        /// </summary>
        Resume = 3
    }
	
    /// <summary>
    /// BuyNow Action Handler.
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">The event Args</param>
    public delegate void BuyNowActionHandler(object sender, System.EventArgs e);

    /// <summary>
    /// Closes the splasher form.
    /// </summary>
    public delegate void CloseSplashForm();

    /// <summary>
    /// Defines the method that will handle the counter events.
    /// </summary>
    public delegate void CounterHandler();

    /// <summary>
    /// Defines the method that will handle the Create Backup events.
    /// </summary>
    public delegate void CreateBackupHandler(object sender, CreateBackupEventArgs args);

    /// <summary>
    /// CreateUserHandler
    /// </summary>
    /// <param name="parentCtrl">Parent Control</param>
    /// <param name="emailCtrl">Control containg email address</param>
    /// <param name="passwordCtrl">Control continging user's password</param>
    /// <param name="keepInformed">User's checkbox for signing up for special offer</param>
    /// <param name="errorDelegate">Delegate for writting error text to common user text area.</param>
    /// <returns>bool</returns>
    public delegate bool CreateUserHandler
        (System.Windows.Forms.Control parentCtrl, System.Windows.Forms.Control emailCtrl, System.Windows.Forms.Control passwordCtrl, bool keepInformed, Tanagra.DataClad.Utility.SetErrorDelegate errorDelegate);

    /// <summary>
    /// Defines the method that will handle the desktop alert events.
    /// </summary>
    public delegate void DesktopAlertActionHandler(object sender, Tanagra.Utility.FadingForm.LinkType linkType);

    /// <summary>
    /// Defines the method that will handle the Backup Rule events.
    /// </summary>
    public delegate void DisplayAddBackupRuleCtrlHandler(object sender, DisplayAddBackupRuleCtrlEventArgs args);

    /// <summary>
    /// Draws the chart items.
    /// </summary>
    public delegate void DrawChartItems();

    /// <summary>
    /// Error Handler.
    /// </summary>
    public delegate void ErrorHandler(object sender, ErrorState state);

    /// <summary>
    /// Enum for determining the state of a given Error.
    /// </summary>
    public enum ErrorState
    {
        /// <summary>
        ///Enum representing NONE.
        /// </summary>
        NONE = 0, 
        /// <summary>
        /// Enum representing ERRORLOG.
        /// </summary>
        ERRORLOG = 1, 
        /// <summary>
        /// Enum representing OUTOFDESTSPACE.
        /// </summary>
        OUTOFDESTSPACE = 2, 
        /// <summary>
        /// Enum representing OUTOFLOCALSPACE.
        /// </summary>
        OUTOFLOCALSPACE = 3,
        /// <summary>
        /// Enum representing USERACTION.
        /// </summary>
        USERACTION = 4,
        /// <summary>
        /// Names the main window passes to the error handler for the values above.
        /// </summary>
        None = NONE, ErrorsAndOrWarnings = ERRORLOG, OutOfSpaceErrorOnBackup = OUTOFDESTSPACE,
        OutOfTempSpaceError = OUTOFLOCALSPACE, UserIntervention = USERACTION
    }
    /// <summary>
    /// Enum for determining the EvalForm's possible actions
    /// </summary>
    public enum EvalFormAction
    {
        /// <summary>
        /// No explicit values, so these number 0 to 4 in declaration order and reordering changes
        /// any cast integer. The bool handler below returns only the last subscriber's result.
        /// </summary>
        BUYNOW,
        SHOWMAIN,
        MAKEBACKUP,
        ENTERSERIAL,
        DETECTDRIVE
    }

    /// <summary>
    /// EvalFormActionHandler.
    /// </summary>
    public delegate bool EvalFormActionHandler(object sender, EvalFormAction action);

    /// <summary>
    /// ExpireAlertActionHandler.
    /// </summary>
    public delegate void ExpireAlertActionHandler(object sender, Gartelix.Client.UI.Alerts.ExpireAlertForm.ButtonType buttonType);

    /// <summary>
    /// Different Kind of File Type.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Office file type.
        /// </summary>
        Office = 0, 
        /// <summary>
        /// Photo file type.
        /// </summary>
        Photos = 1, 
        /// <summary>
        /// Songs File Type.
        /// </summary>
        Songs = 2, 
        /// <summary>
        /// Videos File Type.
        /// </summary>
        Videos = 3, 
        /// <summary>
        /// Other File Type.
        /// </summary>
        Others = 4,
        /// <summary>
        /// Names the scanner, the monitor shell and the main window use for the values above; a
        /// "&lt;FileType&gt;Tally" key built from any of them reads the same name.
        /// </summary>
        Documents = Office, OFFICE = Office, Top5documents = Office,
        Images = Photos, PICTURE = Photos, Top5Pictures = Photos,
        Musics = Songs, MUSIC = Songs, Top5Musics = Songs,
        Media = Videos, VIDEO = Videos, Top5Videos = Videos,
        OTHER = Others, Top5Others = Others
    }

    /// <summary>
    /// Defines the rule operations of the advanced configuration control.
    /// </summary>
    public interface IAdvancedConfigurationCtrl
    {
        /// <summary>
        /// Included rules accept either a tally thread item or a tag and folder with a
        /// TallyTagThreadManager.
        /// </summary>
        void AddToIncludedRules(ProcessingRuleTallyThread item);

        void AddToIncludedRules(string tag, string folder, TallyTagThreadManager item);

        /// <summary>
        /// Excluded rules accept only the thread item form.
        /// </summary>
        void AddToExcludedRules(ProcessingRuleTallyThread item);

        void RemoveFromIncludedRules(string item);

        /// <summary>
        /// Included removal also has a string-only overload; excluded removal always takes a
        /// RuleCategory.
        /// </summary>
        void RemoveFromIncludedRules(string item, ProcessingRuleTallyThread.RuleCategory ruleCategory);

        void RemoveFromExcludedRules(string item, ProcessingRuleTallyThread.RuleCategory ruleCategory);
    }
	

    /// <summary>
    /// Initializes the given backup settings.
    /// </summary>
    public delegate void InitializeBackupSettings();

    /// <summary>
    /// LoginUserHandler
    /// </summary>
    /// <param name="parentCtrl">Parent Control</param>
    /// <param name="emailCtrl">Control containg email address</param>
    /// <param name="passwordCtrl">Control continging user's password</param>
    /// <param name="retries">Number of login retires</param>
    /// <param name="errorDelegate">Delegate for writting error text to common user text area.</param>
    /// <returns>bool</returns>
    public delegate bool LoginUserHandler
        (System.Windows.Forms.Control parentCtrl, System.Windows.Forms.Control emailCtrl, System.Windows.Forms.Control passwordCtrl, int retries, Tanagra.DataClad.Utility.SetErrorDelegate errorDelegate);

    /// <summary>
    /// This is the available Menu Actions.
    /// </summary>
    public enum MenuItemAction
    {
        /// <summary>
        /// Explicit values run 0 to 29 with no gaps; a new action should take the next number so
        /// existing values keep their meaning. NONE is also the value of an unset field.
        /// </summary>
        NONE = 0, 
        CLOSE = 1, 
        PAUSE_UNTIL_IDLE = 2,
        PAUSE_INDEFINITELY = 3,

        RESUME = 4,

        /// <summary>
        /// Each YES value is followed directly by its NO value: 5/6, 7/8 and 9/10.
        /// </summary>
        DAILY_SUMMARY_YES = 5,

        DAILY_SUMMARY_NO = 6,

        FILE_STATUS_YES = 7,

        FILE_STATUS_NO = 8,

        AUTO_DELETE_YES = 9,

        AUTO_DELETE_NO = 10,

        VERIFY = 11,

        REACTIVATE = 12,

        RESTORE = 13,

        REMOVE = 14,

        FEEDBACK = 15,

        UPDATES = 16,

        VIEW_HELP = 17,

        QUICK_START_GUIDE = 18,

        ACCOUNT_INFO = 19,

        SIGN_IN = 20,

        /// <summary>
        /// Action for start the device detector wizard
        /// </summary>
        PROTECT_MULTIPLE = 21,

        /// <summary>
        /// Action to purchase a desktop license
        /// </summary>
        PURCHASE_CLIENT = 22,

        /// <summary>
        /// Action to purchase online storage
        /// </summary>
        PURCHASE_STORAGE = 23,

        /// <summary>
        /// Action to register a desktop license
        /// </summary>
        REGISTER_CLIENT = 24,

        /// <summary>
        /// Action to register online storage
        /// </summary>
        REGISTER_STORAGE = 25,

        /// <summary>
        /// Action to launch Sync application 
        /// </summary>
        LAUNCH_SYNC = 26,

        /// <summary>
        /// Action to launch Send application
        /// </summary>
        LAUNCH_SEND = 27,

        /// <summary>
        /// Action to launch Online Dashboard application 
        /// </summary>
        LAUNCH_DASHBOARD = 28,

        /// <summary>
        /// Action for the About Window
        /// </summary>
        ABOUT = 29,

        /// <summary>
        /// Names the main window raises and the monitor shell handles for the values above.
        /// </summary>
        CloseProgram = CLOSE,
        PauseBackupUntilSystemIsIdle = PAUSE_UNTIL_IDLE, PauseSystemIdle = PAUSE_UNTIL_IDLE,
        PauseBackupManually = PAUSE_INDEFINITELY, PauseIndefinite = PAUSE_INDEFINITELY,
        ResumeBackups = RESUME, Resume = RESUME,
        DailySummaryEmailsOn = DAILY_SUMMARY_YES, ShowActivity = DAILY_SUMMARY_YES,
        DailySummaryEmailsOff = DAILY_SUMMARY_NO, ShowRecentActivity = DAILY_SUMMARY_NO,
        ShowAlertsYes = FILE_STATUS_YES, ShowFailedFiles = FILE_STATUS_YES,
        ShowAlertsNo = FILE_STATUS_NO, ShowPendingFiles = FILE_STATUS_NO,
        EnableAutoDelete = AUTO_DELETE_YES, SimpleMode = AUTO_DELETE_YES,
        DisableAutoDelete = AUTO_DELETE_NO, AdvancedMode = AUTO_DELETE_NO,
        VerifyAllBackups = VERIFY, VerifyBackups = VERIFY,
        ReactivateBackup = REACTIVATE, Reactivate = REACTIVATE,
        RestoreFiles = RESTORE,
        RemoveBackup = REMOVE, Remove = REMOVE,
        SendFeedback = FEEDBACK, Feedback = FEEDBACK,
        CheckUpdates = UPDATES, CheckForUpdates = UPDATES,
        ViewHelp = VIEW_HELP,
        QuickStartGuide = QUICK_START_GUIDE, Help = QUICK_START_GUIDE,
        AccountInfo = ACCOUNT_INFO,
        ManageAccount = SIGN_IN,
        ProtectMultipleComputers = PROTECT_MULTIPLE, ProtectMoreComputers = PROTECT_MULTIPLE,
        PurchaseBackup = PURCHASE_CLIENT, Purchase = PURCHASE_CLIENT,
        PurchaseStorage = PURCHASE_STORAGE,
        RegisterBackup = REGISTER_CLIENT, Register = REGISTER_CLIENT,
        RegisterOnline = REGISTER_STORAGE,
        AutoSync = LAUNCH_SYNC, LaunchGartelixSync = LAUNCH_SYNC,
        GartelixSend = LAUNCH_SEND, LaunchGartelixSend = LAUNCH_SEND,
        OpenPreferencesDashboard = LAUNCH_DASHBOARD, Upgrade = LAUNCH_DASHBOARD,
        About = ABOUT
    }

    /// <summary>
    /// Defines the method that will handle the menu item events.
    /// </summary>
    public delegate void MenuItemActionHander(object sender, MenuItemEventArgs args);

    /// <summary>
    /// Defines the method for the more info handler.
    /// </summary>
    public delegate void MoreInfoHandler();

    /// <summary>
    /// Defines the method that notifies the percentage handler.
    /// </summary>
    public delegate void NotifyPercentageHandler(int current, int total);

    /// <summary>
    /// Defines the method that notifies with status update.
    /// </summary>
    public delegate void NotifyStatusHandler(string message, int current, int total);

    /// <summary>
    /// Defines the method that will handle the OnlinePlusUIActions
    /// </summary>
    public delegate void OnlinePlusActivityPanelUIActionHandler(ActivityPlanPanelCtrl panel, OnlinePlusUIAction action);


    /// <summary>
    /// Implicit values 0 to 4, so PAUSE is the value of an unset field.
    /// </summary>
    public enum OnlinePlusUIAction
    {
        PAUSE,
        RESUME,
        REMOVE,
        VERIFY,
        LOG
    }

	/// <summary>
    /// Defines the method that will handle the OnlinePlusUIActions
	/// </summary>
    public delegate void OnlinePlusUIActionHandler(object sender, OnlinePlusUIAction action);

    /// <summary>
    /// Defines the method that will handle the QuickPickChange events.
    /// </summary>
    public delegate void QuickPickChangeEventHandler(object sender, UpdateSelectedQuickPickEventArgs args);

    /// <summary>
    /// Enum defines the possible actions taken from the RegistrationInfo ctrl
    /// </summary>
    public enum RegistrationAction
    {
        /// <summary>
        /// Action to update the registered online vault name  
        /// </summary>
        UPDATEONLINENAME,

        /// <summary>
        /// Action to purchase product
        /// </summary>
        PURCHASE,

        /// <summary>
        /// Action to register product
        /// </summary>
        REGISTER
    }

    /// <summary>
    /// Defines the method that will handle the RegistrationInfo actions 
    /// </summary>
    public delegate bool RegistrationInfoActionHandler(object sender, RegistrationAction registrationAction);

    /// <summary>
    /// Enum defines the possible types of Registrastion Screens allowed
    /// </summary>
    public enum RegistrationScreens
    {
        /// <summary>
        /// Signup is 0, so an unset field reads as Signup.
        /// </summary>
        Signup = 0,
        Login = 1,
        CreateAcct = Signup
    }

    /// <summary>
    /// Defines the method that will handle the Remove Rule events.
    /// </summary>
    public delegate void RemoveFromRulesActionHandler(object sender, RemoveRuleActionEventArgs args);

    /// <summary>
    /// Defines the method that will handle the Remove Rule events.
    /// </summary>
    public delegate void RemoveTagFromRulesActionHandler( object sender, RemoveTagRuleActionEventArgs args);

	/// <summary>
	/// Define the method that will handle the Rescan events.
	/// </summary>
	public delegate void RescanHandler();

    /// <summary>
    /// Defines the method that will handle the restore events.
    /// </summary>
    public delegate void RestoreHandler();

    /// <summary>
    /// Defines the method that will handle the Rules Action events. This is used for the configure computer
    /// screen.
    /// </summary>
    public enum RulesAction
    {
        /// <summary>
        /// Include is 0 and therefore the default.
        /// </summary>
        Include, 
        Exclude
    }

    /// <summary>
    /// Scanning status.
    /// </summary>
    public enum ScanningStatus
    {
        /// <summary>
        /// Scanning status
        /// </summary>
        None, 
        /// <summary>
        /// Preparing to scan
        /// </summary>
        Preparing, 

        /// <summary>
        /// Scanning
        /// </summary>
        Scanning, 

        /// <summary>
        /// Work has completed scanning
        /// </summary>
        Complete,
        /// <summary>
        /// Names the main window uses for the values above.
        /// </summary>
        Before = Preparing, On = Scanning, After = Complete
    }

    /// <summary>
    /// Defines the method that will handle the Settings events.
    /// </summary>
    public delegate void SettingsHandler(object sender, OpenSelectedSettingsEventArgs args);

	/// <summary>
    /// Shows the splasher form.
	/// </summary>
    public delegate void ShowSplashForm();

    /// <summary>
    /// Passes only the sender, with no event arguments.
    /// </summary>
    public delegate void SpecialOfferActionHandler(object sender);

    /// <summary>
    /// Defines the start count down.
    /// </summary>
    public delegate void StartCountdown(int count);

    /// <summary>
    /// This is the possible issues that can arise based on the user's current settings.
    /// </summary>
    public enum StatusImage
    {
        /// <summary>
        /// Alert, Warning and Error are 4, 5 and 6 here but 2, 3 and 4 in ArrowAlert, so convert
        /// between them by name, not by cast.
        /// </summary>
        None = 0,
        Spinning = 1,
        BackingUp = 2,
        Complete = 3,
        Alert = 4,
        Warning = 5,
        Error = 6,
        /// <summary>
        /// Names the main window passes for the values above.
        /// </summary>
        Icon_Normal = None, Icon_Loading = Spinning, Icon_Progress = BackingUp, Icon_Valid = Complete,
        Icon_Invalid = Warning, Icon_Cancel = Error
    }

    /// <summary>
    /// Defines the method that will handle the Summary Alert events.
    /// </summary>
    public delegate void SummaryAlertActionHandler(object sender, Tanagra.Utility.FadingForm.LinkType linkType);

    /// <summary>
    /// Handler used when switching a new ui view.
    /// </summary>
    public delegate void SwitchViewHander(object sender, UIView args);

    /// <summary>
    /// These are the current possible states for the backup.
    /// </summary>
    public enum UIAction
    {
        /// <summary>
        /// INITIAL, START and PAUSE share 0 to 2 with UIState, but 3 and 4 differ, so casting
        /// between the two enums maps by number, not meaning.
        /// </summary>
        INITIAL = 0,

        START = 1,

        PAUSE = 2,

        /// <summary>
        /// Matches ButtonType.Resume, which is also 3.
        /// </summary>
        RESUME = 3,

        COMPLETE = 4,
        /// <summary>
        /// Names the main window and the monitor shell use for the values above; the start
        /// button's START reaches the shell as CreateBackup.
        /// </summary>
        Initialize = INITIAL, Start = START, CreateBackup = START, Pause = PAUSE, Resume = RESUME,
        Completion = COMPLETE
    }

    /// <summary>
    /// These are the current possible states for the backup.
    /// </summary>
    public enum UIState
    {
        INITIAL = 0,

        START = 1,

        PAUSE = 2,

        /// <summary>
        /// Shares 3 with UIAction.RESUME.
        /// </summary>
        RUNNING = 3,

        IDLE = 4,

        UNAVAIL = 5,

        ERROR = 6,
        /// <summary>
        /// Names the monitor shell sends and the main window handles for the values above.
        /// </summary>
        Initial = INITIAL, NoBackupPlanExists = INITIAL,
        Start = START, BackingUp = START,
        Pause = PAUSE, BackupPausedDestinationAvailable = PAUSE,
        Resume = RUNNING, BackingUpWithDestinationAvailableAndNotLost = RUNNING,
        Complete = IDLE, BackupComplete = IDLE,
        Disconnected = UNAVAIL, BackingUpWithDestinationNotAvailable = UNAVAIL,
        Error = ERROR, BackupError = ERROR
    }
    /// <summary>
    /// These are the current possible views for the body.
    /// </summary>
    public enum UIView
    {
        /// <summary>
        /// CREATE_VIEW is 0, so an unset view reads as the create view.
        /// </summary>
        CREATE_VIEW = 0,
        PLANS_VIEW = 1,
        RESTORE_VIEW = 2
    }

    /// <summary>
    /// An enumeration of allowed units.
    /// </summary>
    public enum Unit
    {
        /// <summary>
        /// Bytes
        /// </summary>
        Bytes = 0, 

        /// <summary>
        /// Kilobytes
        /// </summary>
        Kilobytes = 1, 

        /// <summary>
        /// Megabytes
        /// </summary>
        Megabytes = 2, 

        /// <summary>
        /// Gigabytes
        /// </summary>
        Gigabytes = 3
    }
	
    /// <summary>
    /// Defines the method that will handle the update gui events.
    /// </summary>
    public delegate void UpdateGuiNotifyHandler(object sender, BackUpActivityEventArgs args);

    /// <summary>
    /// Defines the method that will handle the event handler when a drive is selected
    /// </summary>
    /// <param name="d">Drive that was selected</param>
    public delegate void UpdateSelectedDrive(Tanagra.Utility.DriveItem d);

    /// <summary>
    /// Defines the method that will handle the event handler when a plan is selected
    /// </summary>
    /// <param name="PlanName">Name of the plan that was selected</param>
    public delegate void UpdateSelectedPlan(string PlanName);
	
    /// <summary>
    /// Status View Handler.
    /// </summary>
    public delegate void ViewBackupHander();

	/// <summary>
	/// ViewState Enum.
	/// </summary>
	public enum ViewState
	{
        /// <summary>
        /// DriveSelection
        /// </summary>
		DriveSelection, 
		/// <summary>
		/// DriveInfo
		/// </summary>
		DriveInfo, 
		/// <summary>
		/// Initializing
		/// </summary>
		Initializing, 
		/// <summary>
		/// Rebuilding
		/// </summary>
		Rebuilding, 
		/// <summary>
		/// BackingUp
		/// </summary>
		BackingUp, 
		/// <summary>
		/// Pending
		/// </summary>
		Pending, 
		/// <summary>
		/// BackupComplete
		/// </summary>
		BackupComplete, 
		/// <summary>
		/// Pause
		/// </summary>
		Pause, 
		/// <summary>
		/// Resume
		/// </summary>
		Resume, 
		/// <summary>
		/// ErrorLog
		/// </summary>
		ErrorLog, 
		/// <summary>
		/// User Action Required
		/// </summary>
		UserActionRequired,
        /// <summary>
        /// Source Not Available
        /// </summary>
        SourceNotAvailable,
        /// <summary>
        /// Names the main window uses for the values above.
        /// </summary>
        Initial = DriveSelection, DriveInfoNotAvailableAllowStart = DriveInfo,
        ScanningOnOrBefore = Initializing, DriveInfoNotAvailableDisallowStart = Rebuilding,
        FirstOrPreviousStart = BackingUp, ScanningComplete = Pending,
        BackUpCompleteStatsAvailable = BackupComplete,
        ScanningComplete_StatsAvailable_BackupPaused = Pause,
        ScanningComplete_StatsAvailable_BackupActive = Resume,
        ScanningComplete_StatsAvailable_BackupOutOfSpaceError = ErrorLog,
        ErrorUI = UserActionRequired, ScanningExtendedWithSourceNotAvailable = SourceNotAvailable
	}
}
