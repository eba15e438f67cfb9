using System;
using System.Collections;
using System.IO;
using Tanagra.DataClad.Providers;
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

        /// <summary>
        /// Readies the plan's store in its destination folder (rule config "dest"): the plan's rules
        /// are written there as ProcessingRules.xml, so that the backup can be read again from the
        /// drive. With existing set, the rules of a backup already there are kept.
        /// </summary>
        public void CloneExistingBackup(bool existing)
        {
            string dest = Convert.ToString(mRuleConfig["dest"]).Replace('\\', Path.DirectorySeparatorChar);
            string rules = Path.Combine(dest, "ProcessingRules.xml");
            DBG.INFO("OCBHardDiskProvider::CloneExistingBackup() - " + dest + " existing " + existing);
            Directory.CreateDirectory(dest);
            if (!existing || !File.Exists(rules))
            {
                ((ProcessingRules)mRuleConfig["rules"]).WriteXml(rules);
            }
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

        /// <summary>
        /// Readies the plan in the online store of the signed-in account: the plan's settings get
        /// the account (ProviderSettings/user) and the destination "Online"; the store gets the plan
        /// (owner token, whether it is encrypted, its password) and its rules.
        /// </summary>
        public void CreateOnlineBackupPlan(Settings settings)
        {
            string name = Convert.ToString(mRuleConfig["provider_instance_name"]);
            DBG.INFO("OCBOnlineBackupProviderHelper::CreateOnlineBackupPlan() - " + name + " for " + ConfigManager.Instance.UserName);
            settings.SaveSettingStr("ProviderSettings", "user", ConfigManager.Instance.UserName);
            settings.SaveSettingStr("ProviderSettings", "dest", "Online");
            using (S3HttpFileStore store = new S3HttpFileStore(name, Convert.ToString(mRuleConfig["provider_instance_id"]),
                Convert.ToBoolean(settings.GetSettingStr("ProviderSettings", "secure", bool.FalseString)),
                Convert.ToInt32(settings.GetSettingStr("ProviderSettings", "revisions", "1"))))
            {
                string productKey = ConfigManager.Instance.ProductKey;
                store.InitJob(productKey.Length == 0 ? string.Empty : Encryptor.HashFromString(productKey),
                    Convert.ToString(mRuleConfig["Password"]), productKey, true);
                store.Initialize(false);
                store.PutMetaData((ProcessingRules)mRuleConfig["rules"]);
            }
        }
    }
}
