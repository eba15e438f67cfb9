using System;
using System.Collections;
using XMLSettings;
using Tanagra.DataClad.Utility;
using Tanagra.DataClad;
using Tanagra.Interop;
using Tanagra.BMU.Configuration;


namespace Gartelix.Client
{
    /// <summary>
    /// Provides status updates during active transfers. The amount of data being
    /// processed is generally not known ahead of time which means there's nothing
    /// to watch as events occur. To provide a sense of the work being performed an
    /// event updating the number of items processed is provided. This generalized
    /// routine provides a reusable mechanism to display such progress.
    /// </summary>
    public delegate void DelegateBackupFileTransferStatus(object sender, ProcessingProgressEventArgs args);

    /// <summary>
    /// Refreshes the number of files that are in the process of being transfered.
    /// </summary>
    public delegate void DelegateCountersStatus(int count);

    /// <summary>
    /// Uninstalls providers
    /// </summary>
    public delegate bool DelegateRemoveBackupPlan(IMessageSinkController msc);

    /// <summary>
    /// Updates the status displayed for any current UI controls that were invoked
    /// asynchronously. Allows backgound threads to update the UI.
    /// </summary>
    public delegate void DelegateUpdateUIStatus(Gartelix.Client.UI.UIState state);

    /// <summary>
    /// Takes no arguments and runs before a scan begins.
    /// </summary>
    public delegate void DelegateUpdateUIStatusBeforeScanning();

    /// <summary>
    /// Receives two tables after a scan has finished.
    /// </summary>
    public delegate void DelegateUpdateUIStatusAfterScanning(
        System.Collections.Hashtable ht1, System.Collections.Hashtable ht2);

    /// <summary>
    /// Refreshes the file type binning statistics.
    /// </summary>
    public delegate void DelegateUpdateUIStatusWhileScanningFileTypes(Gartelix.Client.UI.FileType ft, System.Collections.Hashtable tt);

    /// <summary>
    /// Refreshes the number of files and size in bytes for both the main category and file
    /// type that we are performing the task on
    /// </summary>
    public delegate void DelegateUpdateFileTallyWhileScanning(System.Collections.Hashtable fileTypeTally, System.Collections.Hashtable totalFileTypeTally);
    /// <summary>
    /// Updates the folder and files tally status after scanning operations completed.
    /// </summary>
    public delegate void DelegateUpdateFileTallyWhileScanningComplete(System.Collections.Hashtable fileTypeTally, System.Collections.Hashtable totalFileTypeTally, DateTime scantime);

    /// <summary>
    /// Updates the notification area with a list of sources that are not available
    /// </summary>
    public delegate void DelegateUpdateSourceNotAvailableStatus(System.Collections.ArrayList drivesNotReady);

    /// <summary>
    /// Updates the status of the progress bars.
    /// </summary>
    public delegate void DelegateUpdateStatus();

    /// <summary>
    /// Facade implemented in the client layer representing methods invoked by the Setup
    /// program. This facade is instantiated by Setup.
    /// </summary>
    public interface IGartelixClientConfigFacade : IDisposable
    {
        /// <summary>
        /// A name is checked here before Setup creates a job with it.
        /// </summary>
        bool ValidateJobName(string name);
        /// <summary>
        /// Lets Setup load the provider registrations it needs.
        /// </summary>
        void LoadRegisteredProviders();
    }

    /// <summary>
    /// Console set of methods invoked to control the processing of data from
    /// the Gartelix client application.
    /// </summary>
    public interface IGartelixClientFacade : IDisposable
    {

        #region IGartelixClientFacade Members

        #region Events

        /// <summary>
        /// Handlers may be attached from any thread, so an implementation should guard subscription
        /// itself.
        /// </summary>
        event EngineControllerStatusChangedHandler OnStatusChanged;
        event JobsChangedHandler OnJobAdded;
        event JobsChangedHandler OnJobDeleted;

        #endregion

        #region Engine-Level Methods

        /// <summary>
        /// An implementation may return null when there is no live engine controller.
        /// </summary>
        IEngineController GetEngineController();
        StatusCode GetEngineStatus();
        SecurityLevel GetEngineSecurityLevel();
        void Verify();
        void Pause();
        void Resume();
        void HandleDeviceEvent( DeviceEventArgs args );
        void EnableWatcher(Guid providerInstanceId, bool bEnable);

        #endregion

        #region Job-Level Methods

        StatusCode GetJobStatus(Guid jobId);
        SecurityLevel GetJobSecurityLevel(Guid jobId);
        /// <summary>
        /// The providerType mask selects the kinds of job to list, and All asks for every kind.
        /// </summary>
        JobInfo[] EnumJobs(ProviderType providerType);
        /// <summary>
        /// This repeats the check in IGartelixClientConfigFacade, so the console client can
        /// validate names without the Setup facade.
        /// </summary>
        bool ValidateJobName(string name);
        JobInfo AddJob(Hashtable config, ProcessingRules rules);
        /// <summary>
        /// The new job takes its id from the wizard's JobID rather than a freshly generated one.
        /// </summary>
        JobInfo AddJob(Tanagra.BMU.Configuration.WizardConfigInfo info);
        JobInfo GetJobInfo(Guid jobId);
        void RemoveJob(Guid jobId);
        long GetAvailableSpace(Guid jobId);
        long GetUsedSpace( Guid jobId );
        int GetItemCount( Guid jobId );
        /// <summary>
        /// A caller should be ready for a null result as well as an empty array.
        /// </summary>
        QueueElement[] EnumActivityLog( Guid jobId );
        QueueElement[] EnumErrorLog(Guid jobId);
        ProcessingRules GetRulesForJob(Guid jobId);
        void SetRulesForJob(Guid jobId, ProcessingRules rules);
        Settings GetConfigSettingsForJob(Guid jobId);
        void SetConfigSettingsForJob(Guid jobId, Settings settings);
        /// <summary>
        /// The flag chooses between a full check and a lighter check of the single job.
        /// </summary>
        void VerifyJob( Guid jobId, bool bFullVerify );

        #endregion

        #endregion
    }

    /// <summary>
    /// The set of security levels used for the engine and individual jobs.
    /// Security levels are used by the client to display the current state
    /// of safety for data. 
    /// </summary>
    public enum SecurityLevel
    {
        /// <summary>
        /// Either the engine encountered an exception or security could not
        /// be determined. When security is in an error state, user intervention
        /// is required.
		/// 
		/// Also indicates that the provider in question could not be located.
        /// </summary>
        Error = 0,
        /// <summary>
        /// Security is low. 
        /// For the engine: The extent of low security depends on the input of low
        /// level jobs. If a user has many jobs marked as low, the engine should
        /// exhibit low security. On the other hand, if the user has a mixture of 
        /// medium and high jobs, the engine should express itself as high or medium
        /// depending on the count of each type of job (e.g. 3 high, 1 low, 0 medium
        /// would give an engine rating of highly secure.
        /// For an individual job: Low security means that the data being syncronized
        /// or backed up require less security. It may be a specific drive that is 
        /// always near the user and therefore more likely to be available on an as-needed
        /// basis. It could also alert the user to a possible breach without necessarily
        /// indicating there is not any relief because data is protected by other means.
        /// </summary>
        Low = 1,
        /// <summary>
        /// Stards for normal job. Security is the normal expected type of security
        /// protocols and means.
        /// </summary>
        Medium = 2,
        /// <summary>
        /// Stards for high job. Security is higher than normal for the set of jobs
        /// indicated by the user.
        /// </summary>
        High = 3
    }

    /// <summary>
    /// Raised with the sender and event arguments when a job is added or deleted.
    /// </summary>
    public delegate void JobsChangedHandler(object sender, JobsChangedEventArgs args);

    /// <summary>
    /// Backup is zero, so a bitwise AND test for it is always false; compare the whole value for
    /// equality instead. All works out to 0x0 | 0x1 | 0x2 = 3, the same value as Sync | Share.
    /// </summary>
    [Flags]
    public enum ProviderType { Backup = 0x0, Sync = 0x1, Share = 0x2, All = Backup | Sync | Share };
    
    /// <summary>
    /// Extends the provider configuration panel with a check of the wizard settings.
    /// </summary>
    public interface IProviderConfigPanel2 : Tanagra.DataClad.Providers.IProviderConfigPanel
    {
        /// <summary>
        /// Returns false when the wizard configuration fails this panel's rules.
        /// </summary>
        bool ValidateSettings(WizardConfigInfo ruleConfig);
    }
}
