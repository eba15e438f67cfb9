using System;
using System.Collections;
using System.IO;
using Tanagra.BMU.BusinessLogic;
using Tanagra.BMU.Configuration;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// The backup plans at a destination.
    /// </summary>
    public static class BackupPlansHelper
    {
        /// <summary>
        /// Checks a new plan's folder (destination\user_name\plan) against the plans of this
        /// computer: a free folder is Success; a folder that a plan here backs up to is
        /// AlreadyExists; a folder left by a plan no longer here is ExistsInactive.
        /// </summary>
        public static ValidateResult ValidateBackup(string destPlusName, MDriveInfo.DeviceType deviceType,
            Hashtable ruleConfig, ref Hashtable backupList, ref Hashtable lastBackedUpList, ref Hashtable driveList,
            ref Hashtable instanceIDList)
        {
            string folder = Path.GetFullPath(destPlusName.Replace('\\', Path.DirectorySeparatorChar));
            if (!Directory.Exists(folder))
            {
                return ValidateResult.Success;
            }
            Hashtable plans = new Hashtable();
            foreach (ProcessingRules.ProcessingRuleRow row in ProcessingRulesManager.Instance.Rules.ProcessingRule)
            {
                plans[row.ProviderID ?? string.Empty] = row;
            }
            foreach (string plan in plans.Keys)
            {
                string dest = InstanceManager.Instance.GetSettingStr(plan, "ProviderSettings", "dest", string.Empty);
                if (dest.Length > 0 && string.Equals(Path.GetFullPath(dest.Replace('\\', Path.DirectorySeparatorChar)),
                    folder, StringComparison.OrdinalIgnoreCase))
                {
                    DBG.INFO("BackupPlansHelper::ValidateBackup() - " + folder + " is plan " + plan);
                    return ValidateResult.AlreadyExists;
                }
            }
            DBG.INFO("BackupPlansHelper::ValidateBackup() - " + folder + " holds an inactive plan");
            return ValidateResult.ExistsInactive;
        }

        public static BackupPlanInfo GetAllExternalDevicesBackupsFromPath(string path, BackupPlanInfo info)
        {
            // Reading plans out of a store belongs to the restore job, not written yet.
            throw new NotImplementedException("BackupPlansHelper.GetAllExternalDevicesBackupsFromPath");
        }

        public static JobInfo[] GetInactiveBackups(RegisteredProvider provider, string path, ref Hashtable backupList,
            ref Hashtable lastBackedUpList, ref Hashtable driveList, ref Hashtable instanceIDList)
        {
            throw new NotImplementedException("BackupPlansHelper.GetInactiveBackups");
        }

        public static BackupDestinationInfo GetDestinationInfo(BackupPlanInfo info, string planName)
        {
            throw new NotImplementedException("BackupPlansHelper.GetDestinationInfo");
        }
    }
}
