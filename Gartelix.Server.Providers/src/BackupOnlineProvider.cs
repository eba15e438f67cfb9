/*
 * Backs up files to an online destination through S3HttpFileStore, building on BackupProviderBase.
 * Static helpers each open a short-lived store for setup work: committing a configuration,
 * checking plan names and passwords, listing existing jobs, reading stored processing rules and
 * loading URLs. On the instance path, Config captures InstanceID, CreateFileStore builds the store
 * from base-class fields, IsConnected reconnects when a secure store has no key, and BackupAFile
 * uploads each file (encrypted through a temp file when secure) and then lowers the remaining
 * storage in ConfigManager. ReadyToProcess uses the server status in ConfigManager to switch the
 * check interval between 10 seconds and 5 minutes.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Reflection;

using Tanagra.Utility;
using Tanagra.DataClad;
using Tanagra.DataClad.Events;
using Tanagra.DataClad.GartelixRemoteCore;
using Tanagra.DataClad.Utility;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.DataClad.DataAccess.Database;
using Microsoft.Samples.DPAPI;
using Tanagra.Utility.Errors;

namespace Gartelix.Server.Providers
{
    internal class BackupOnlineProvider : Tanagra.DataClad.Providers.BackupProviderBase
    {
        private string mUserId;
        private string mUserName;
        /// <summary>
        /// Check interval used while the server reports itself overloaded: 10 seconds.
        /// </summary>
        private long mCheckShortIntervalInTicks;
        /// <summary>
        /// Check interval used in normal operation: 5 minutes; the constructor starts with this
        /// one.
        /// </summary>
        private long mCheckRegularIntervalInTicks;

        public BackupOnlineProvider()
        {
            mUserId = Guid.Empty.ToString();
            mUserName = string.Empty;
            mCheckShortIntervalInTicks = TimeSpan.TicksPerSecond * 10;
            mCheckRegularIntervalInTicks = TimeSpan.TicksPerMinute * 5;
            mUserName = ConfigManager.Instance.UserName;
            mCheckIntervalInTicks = mCheckRegularIntervalInTicks;
        }

        #region Gartelix credentials
        /// <summary>
        /// Builds a store from the string values "InstanceID", "secure" and "revisions" and
        /// initializes the job on it. Convert turns a missing "secure" into false and a missing
        /// "revisions" into 0, but a value that does not parse throws a FormatException.
        /// </summary>
        public static void CommitConfiguration(Hashtable config, string jobName, RuleTask task)
        {

            string baseUrl = (string)config["InstanceID"];

            S3HttpFileStore store = new S3HttpFileStore(jobName,
                        baseUrl,
                        Convert.ToBoolean((string)config["secure"]),
                      Convert.ToInt32((string)config["revisions"]));
            try
            {
                string productKey = ConfigManager.Instance.ProductKey;
                string encryptionPasswordHash = String.Empty;
                // With no product key the hash stays empty and no hash is computed.
                if (productKey.Length > 0)
                {
                	encryptionPasswordHash = Encryptor.HashFromString(productKey);
                }
                string encryptionPassword = config["encryption_password"] as string;
                // The stored password is DPAPI-protected; only a non-empty value is unprotected,
                // so null or empty is passed on unchanged.
                if (encryptionPassword != null && encryptionPassword != String.Empty)
                {
                    encryptionPassword = DataProtection.UnprotectData(encryptionPassword);
                }

                // A fixed placeholder subscription id stands in when no product key is configured.
                string sSubscriptionId = productKey.Length == 0 ? "DUMMYAA000-0000-1111-2222-3333-4444" : productKey;
                bool includeGeminiCheck = true;

                // The three setup tasks turn the check off; every other task keeps it on.
                switch (task)
                {
                    case RuleTask.CreateNew:
                    case RuleTask.EditExisting:
                    case RuleTask.ConfigurationUpdated:
                        {
                            includeGeminiCheck = false;    //No gemini check during backup setup
                            break;
                        }
                }
                //Initialize job with configuration
                store.InitJob(encryptionPasswordHash, encryptionPassword, sSubscriptionId, false);
                // InitJob must run before Initialize so the store has its keys and subscription id
                // when it initializes.
                store.Initialize(includeGeminiCheck);
                
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        #endregion

        #region BackupProviderBase implementaion

        public override void Init(ProviderInfo info)
        {
            base.Init(info);
        }

        public override void Config(System.Collections.Hashtable settings)
        {
            base.Config(settings);
            // The key is checked on settings but read from mConfig, so this relies on base.Config
            // having stored the settings there. Without the key, mUserId keeps its previous value.
            if (settings.ContainsKey("InstanceID"))
            {
                mUserId = (string)mConfig["InstanceID"];
            }
        }

        public static SpaceInfo GetSpaceInformation(XMLSettings.Settings config)
        {
            // The config is not read; the destination is always reported as Good, with
            // UInt64.MaxValue for both capacity values, so space is never the limiting factor
            // here.
            return new SpaceInfo(ProviderDestinationStatus.Good, false, UInt64.MaxValue, UInt64.MaxValue, 0);
        }

        protected override IFileStore2 CreateFileStore()
        {
            // Uses the job name, instance id, secure flag and revision count held by the base
            // class.
            return new S3HttpFileStore(mJobName, mInstanceID, mSecure, mRevisions);
        }

        protected bool EnsureStoreConnected()
        {
            return (Connect());
        }

        /// <summary>
        /// Version-mismatch and ownership exceptions reach the caller unchanged; any other failure
        /// is wrapped in a ConfigurationException.
        /// </summary>
        public static bool IsPasswordValid(string planName, string password)
        {
            try
            {
                using (S3HttpFileStore tester = new S3HttpFileStore())
                {
                    tester.SetPlanName(planName);
                    return (tester.IsPasswordValid(password));
                }
            }
            catch (Tanagra.Utility.VersionMismatchException)
            {
                //passthrough
                throw;
            }
            catch (Tanagra.Utility.OwnershipException)
            {
                //passthrough
                throw;
            }
            catch (Exception e)
            {
                throw new ConfigurationException("Failed to connect to destination", e);
            }
        }

        protected override bool IsConnected()
        {
            // No store yet means not connected.
            if (mStore == null)
            {
                return false; //prevent from nullreference exception
            }
            if (mSecure)
            {
                // A secure store with a null or empty key cannot encrypt. If the destination
                // answers a ping, it reconnects with mUserToken to obtain the key before the final
                // check.
                if ((mStore.GetEncryptionKey() == null) || (mStore.GetEncryptionKey() == String.Empty))
                {
                    if (mStore.Ping())
                    {
                        DBG.VERBOSE("FileCopyBackupProvider2::IsConnected() - Detected 'no encryption key' error scenario. Trying to connect to backup destination.");
                        DoConnect(mUserToken);
                    }
                }
            }
            // The result is a fresh ping taken after any reconnect, not the outcome of DoConnect.
            bool ping = mStore.Ping();

            return (ping);

        }

        /// <summary>
        /// Determines if the plan name is a valid plan name of Gartelix Connect
        /// Invalid characters are reported as valid
        /// </summary>
        /// <param name="backupName">Plan Name</param>
        /// <returns>If a backup with that plan name already exists at the destination</returns>
        public static bool ValidateJobName(string backupName)
        {
            // Any exception leaves the result false.
            bool retval = false;
            try
            {
                using (S3HttpFileStore store = new S3HttpFileStore())
                {
                    store.SetPlanName(backupName);
                    retval = store.IsValidJobName(backupName);
                }
            }
            catch
            {
            }

            return retval;
        }

        protected override bool BackupAFile(string fileToBackup, ref StoreFileInstance inst
                                              , bool useShadowCopyService
                                              , bool fileExistsAtDest)
        {
            // Passed through unchanged to whichever Put call runs below.
            bool storeFileIsNew = mManifest.FileExists(inst.Name);
            if (mSecure)
            {
                string outFileName = string.Empty;
                try
                {
                    // Failing to get a temp file is reported as TemporaryStoreFull, which requires
                    // user intervention.
                    outFileName = FileUtilities.GetTempFile();
                }
                catch (Exception e)
                {
                    ResultCode rc = ResultCode.TemporaryStoreFull;
                    throw new UserInterventionRequiredException(rc, e.Message, e);
                }
                try
                {
                    string cryptokey = mStore.GetEncryptionKey();
                    // An empty key aborts the file with a ConfigurationException; the finally
                    // block still releases the temp file.
                    if (0 == cryptokey.Length)
                    {
                        throw new Tanagra.Utility.ConfigurationException("No encryption key!");
                    }
                    // For data in use, should use shadow copy. Always encrypt to temp file first.
                    if (UseShadowCopyService(fileToBackup)
                        && GartelixRemoteCoreManager.Instance.IsServiceRunning(false)
                        && (useShadowCopyService != false))
                    {
                        // The shadow copy path needs all three conditions: the file qualifies, the
                        // service is running, and the caller allows it. Otherwise a plain I/O
                        // encrypt is used.
                        GartelixRemoteCoreManager.Instance.StartEncryptCopy(fileToBackup, outFileName, cryptokey);
                    }
                    else
                    {
                        // For data not in use & I/O copy error, use I/O copy.
                        try
                        {
                            FileUtilities.Encrypt(fileToBackup, outFileName, cryptokey);
                        }
                        catch (OutOfMemoryException ex)
                        {
                            // Running out of memory while encrypting is reported as
                            // TemporaryStoreFull, like a full temp store.
                            FileUtilities.ReleaseTempFile(outFileName);
                            ResultCode rc = ResultCode.TemporaryStoreFull;
                            throw new UserInterventionRequiredException(rc, ex.Message, ex);
                        }

                    }

                    // The third argument is true here because the encrypted temp file is uploaded.
                    // The unencrypted paths below pass false.
                    mStore.PutInstance(inst, outFileName, true, storeFileIsNew, fileExistsAtDest);
                }
                catch (OutOfMemoryException ex)
                {
                    ResultCode rc = ResultCode.TemporaryStoreFull;
                    throw new UserInterventionRequiredException(rc, ex.Message, ex);
                }
                finally
                {
                    // Runs on success and on every exception, so no temp file outlives the call.
                    FileUtilities.ReleaseTempFile(outFileName);
                }
            }
            else
            {

                // For data in use, use shadow copy
                if (UseShadowCopyService(fileToBackup)
                        && GartelixRemoteCoreManager.Instance.IsServiceRunning(false)
                        && (useShadowCopyService != false))
                {
                    // An unencrypted in-use file is handed over by its original path, and the
                    // store reads it directly.
                    mStore.PutOutlookInstance(inst, fileToBackup, false, storeFileIsNew, fileExistsAtDest);

                }
                else
                {
                    // for data not in use & I/O copy error, use I/O copy.
                    mStore.PutInstance(inst, fileToBackup, false, storeFileIsNew, fileExistsAtDest);

                }

            }

            // Written after every successful upload, whether it was encrypted or not.
            PutTimeStampFile();

            // Tell the Client how much space is left in the destination
            FileInfo fileInfo = new FileInfo(fileToBackup);

            ulong destFreeBytes = ConfigManager.Instance.AvailableStorage;

            ulong fileSize = (ulong)fileInfo.Length;
            // Subtracts the source file's size, clamped at zero so the unsigned value cannot wrap.
            // For example, 5000 free and a 1500-byte file leave 3500, while 1000 free and a
            // 1500-byte file leave 0.
            destFreeBytes = (destFreeBytes > fileSize) ? (destFreeBytes - fileSize) : 0;

            ConfigManager.Instance.AvailableStorage = destFreeBytes;

            return (true);

        }

        public override Stream GetImageStream()
        {
            Stream imageStream = null;
            if (imageStream == null)
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                // GetManifestResourceStream returns null when the resource is not embedded. When a
                // stream is returned, the caller owns it and must dispose it.
                imageStream = myAssembly.GetManifestResourceStream("Gartelix.Server.Providers.BackupOnline.png");
            }
            return imageStream;
        }

        public override Stream GetGrayImageStream()
        {
            Stream imageStream = null;
            if (imageStream == null)
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                imageStream = myAssembly.GetManifestResourceStream("Gartelix.Server.Providers.BackupOnline_gray.png");
            }
            return imageStream;
        }

        /// <summary>
        /// The store is disposed after enumerating. Errors reach the caller.
        /// </summary>
        public static JobInfo[] GetExistingJobList()
        {
            using (S3HttpFileStore store = new S3HttpFileStore())
            {
                JobInfo[] list = store.EnumStoreJobs();
                return (list);
            }
        }

        public static ProcessingRules GetExistingProcessingRules(string planName)
        {
            ProcessingRules existingRules = null;
            try
            {
                using (S3HttpFileStore store = new S3HttpFileStore())
                {
                    // A plan with no metadata leaves the result null.
                    Stream metaData = store.GetMetaData(planName);

                    if (metaData != null)
                    {
                        existingRules = new ProcessingRules();
                        existingRules.ReadXml(metaData);

                        //set the provider ID to empty - it will be updated during startup if necessary.
                        ProcessingRulesHelper.ReplaceProviderID(existingRules, string.Empty, Guid.Empty.ToString());

                        // The stream is closed only after ReadXml and the provider-id reset have
                        // both succeeded.
                        metaData.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged. The result is null unless the failure came after the
                // rules object was created.
                DBG.ERROR("### FileCopyBackupProvider2::GetExistingProcessingRules() - " + e.ToString());
            }
            return (existingRules);
        }

        override protected void PeriodicUpdater(Object stateInfo)
        {
            try
            {
                UpdateFreeSpace();
            }
            catch (Exception e)
            {
                DBG.ERROR("### BackupProviderBase::PeriodUpdater() - " + e.ToString());
            }
            try
            {
                // Rearms as a one-shot timer firing in 600000 ms (10 minutes), with no period, so
                // each tick schedules the next one. A free-space failure above does not stop the
                // rearm.
                mPeriodicUpdateTimer.Change(600000, Timeout.Infinite);
            }
            catch (ObjectDisposedException)
            { } //ignore if object was disposed and we got a tick
            catch (Exception e)
            {
                DBG.ERROR("### BackupProviderBase::PeriodUpdater() - " + e.ToString());
            }
        }

        public override bool ReadyToProcess(bool connectIfNecessary)
        {
            // Read on every call. An empty status leaves mLastReadyValue at whatever it was last
            // set to.
            string status = ConfigManager.Instance.App_Server_Status;

            if (!string.IsNullOrEmpty(status))
            {
                // Any status whose text contains the Overloaded name counts as not ready.
                if (status.Contains(ConfigManager.ServerStatus.Overloaded.ToString()))
                {
                    mLastReadyValue = false;
                }
                else
                {
                    mLastReadyValue = true;
                }

            }
            if (!mLastReadyValue)
            {
                // The interval and next check change only when the state flips, so repeated calls
                // do not keep pushing mNextCheck out. On overload the next check falls 10 seconds
                // from now; on recovery it falls 5 minutes from now.
                if (mCheckIntervalInTicks != mCheckShortIntervalInTicks)
                {
                    mCheckIntervalInTicks = mCheckShortIntervalInTicks;
                    mNextCheck = DateTime.Now.Add(new TimeSpan(mCheckIntervalInTicks));
                }
            }
            else
            {
                if (mCheckIntervalInTicks != mCheckRegularIntervalInTicks)
                {
                    mCheckIntervalInTicks = mCheckRegularIntervalInTicks;
                    mNextCheck = DateTime.Now.Add(new TimeSpan(mCheckIntervalInTicks));
                }
            }
            // The base class makes the final decision, using the interval and next-check time set
            // above.
            return base.ReadyToProcess(connectIfNecessary);
        }

        /// <summary>
        /// destPath is used as the plan name and mJobName as the job to remove. Any failure is
        /// swallowed, so the caller gets no error.
        /// </summary>
        public override void RemoveBackupFromDestination(string destPath)
        {
            try
            {
                using (S3HttpFileStore store = new S3HttpFileStore())
                {
                    store.SetPlanName(destPath);
                    store.RemoveBackupDestination(mJobName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns whatever the store reports, and the store is disposed afterwards.
        /// </summary>
        public static bool LoadGartelixUrls()
        {
            bool saved = false;

            using (S3HttpFileStore fs = new S3HttpFileStore())
            {
                saved = fs.LoadGartelixUrls();
            }

            return saved;
        }

        #endregion
    }
}
