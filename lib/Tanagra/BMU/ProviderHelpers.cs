using System;
using System.Collections;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.BMU.Configuration
{
    /// <summary>
    /// Sets up a plan that backs up to an external or network drive.
    /// </summary>
    public class OCBHardDiskProvider
    {
        private Hashtable mRuleConfig;
        private bool mAddSystemDiskRule = true;
        private ExternalDeviceProperties mExternalDevice;

        public OCBHardDiskProvider(Hashtable ruleConfig)
        {
            mRuleConfig = ruleConfig;
        }

        /// <summary>Whether a rule for the system disk is added to the plan.</summary>
        public bool AddSystemDiskRule
        {
            get { return mAddSystemDiskRule; }
            set { mAddSystemDiskRule = value; }
        }

        /// <summary>The drive the plan backs up to.</summary>
        public ExternalDeviceProperties ExternalDevice
        {
            get { return mExternalDevice; }
            set { mExternalDevice = value; }
        }

        public void CloneExistingBackup(bool existing)
        {
            // Registering the plan with the engine belongs to the backup job, not written yet.
            throw new NotImplementedException("OCBHardDiskProvider.CloneExistingBackup");
        }
    }

    /// <summary>
    /// Sets up a plan that backs up to the online store.
    /// </summary>
    public class OCBOnlineBackupProviderHelper
    {
        private Hashtable mRuleConfig;

        public OCBOnlineBackupProviderHelper(Hashtable ruleConfig)
        {
            mRuleConfig = ruleConfig;
        }

        public void CreateOnlineBackupPlan(Settings settings)
        {
            throw new NotImplementedException("OCBOnlineBackupProviderHelper.CreateOnlineBackupPlan");
        }
    }
}
