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

        /// <summary>
        /// The provider type of a plan kept on an external drive (an external hard drive plan).
        /// </summary>
        private const string HardDiskProviderID = "52D09E46-4370-4106-87AC-5025ACFF808F";

        /// <summary>
        /// Adds to info the inactive plans kept on the external drives in their folder path (the
        /// user's backup folder, e.g. "ann_Back Up"; "" for every such folder): each plan folder
        /// holding its ProcessingRules.xml whose plan is not one of this computer's. A plan is
        /// listed by its folder name with its folder's write time, drive and plan id.
        /// </summary>
        public static BackupPlanInfo GetAllExternalDevicesBackupsFromPath(string path, BackupPlanInfo info)
        {
            Hashtable active = ActivePlans();
            foreach (MDriveInfo drive in MDriveInfo.GetDrives(false, true, false, false, true))
            {
                try
                {
                    string[] userFolders = path.Length == 0 ? Directory.GetDirectories(drive.Name)
                        : new[] { Path.Combine(drive.Name, path) };
                    foreach (string userFolder in userFolders)
                    {
                        if (!Directory.Exists(userFolder))
                        {
                            continue;
                        }
                        foreach (string plan in Directory.GetDirectories(userFolder))
                        {
                            AddInactivePlan(plan, drive.Name, active, info);
                        }
                    }
                }
                catch (Exception e)
                {
                    DBG.ERROR("### BackupPlansHelper::GetAllExternalDevicesBackupsFromPath() - " + drive.Name + " - " + e.Message);
                }
            }
            info.BackupInfoList = Jobs(info.BackupList);
            return info;
        }

        /// <summary>
        /// The listed plans as jobs; a plan is encrypted when its folder holds the note of its
        /// password (FSFileStore2.PasswordFile).
        /// </summary>
        private static JobInfo[] Jobs(Hashtable backupList)
        {
            ArrayList jobs = new ArrayList();
            foreach (string name in backupList.Keys)
            {
                jobs.Add(new JobInfo(name, File.Exists(Path.Combine((string)backupList[name], FSFileStore2.PasswordFile)), string.Empty));
            }
            return (JobInfo[])jobs.ToArray(typeof(JobInfo));
        }

        /// <summary>
        /// The ids (upper case) of this computer's plans.
        /// </summary>
        private static Hashtable ActivePlans()
        {
            Hashtable active = new Hashtable();
            foreach (ProcessingRules.ProcessingRuleRow row in ProcessingRulesManager.Instance.Rules.ProcessingRule)
            {
                active[(row.ProviderID ?? string.Empty).ToUpperInvariant()] = row;
            }
            return active;
        }

        private static void AddInactivePlan(string plan, string drive, Hashtable active, BackupPlanInfo info)
        {
            string rulesFile = Path.Combine(plan, "ProcessingRules.xml");
            if (!File.Exists(rulesFile))
            {
                return;
            }
            ProcessingRules rules = new ProcessingRules();
            rules.ReadXml(rulesFile);
            if (rules.ProcessingRule.Rows.Count == 0)
            {
                return;
            }
            string id = ((ProcessingRules.ProcessingRuleRow)rules.ProcessingRule.Rows[0]).ProviderID ?? string.Empty;
            string name = Path.GetFileName(plan);
            if (active.ContainsKey(id.ToUpperInvariant()) || info.BackupList.ContainsKey(name))
            {
                return;
            }
            DBG.INFO("BackupPlansHelper::AddInactivePlan() - " + plan + " is inactive plan " + id);
            info.BackupList[name] = plan;
            info.LastBackedUpList[name] = Directory.GetLastWriteTime(plan).ToString();
            info.DriveList[name] = drive;
            info.InstanceIDList[name] = id;
        }

        /// <summary>
        /// The inactive plans in the folder path the user chose (a plan's folder, a user's backup
        /// folder or a drive), added to the lists as GetAllExternalDevicesBackupsFromPath does.
        /// </summary>
        public static JobInfo[] GetInactiveBackups(RegisteredProvider provider, string path, ref Hashtable backupList,
            ref Hashtable lastBackedUpList, ref Hashtable driveList, ref Hashtable instanceIDList)
        {
            BackupPlanInfo info = new BackupPlanInfo();
            info.BackupList = backupList;
            info.LastBackedUpList = lastBackedUpList;
            info.DriveList = driveList;
            info.InstanceIDList = instanceIDList;
            int known = backupList.Count;
            Hashtable active = ActivePlans();
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            AddInactivePlan(path, path, active, info);
            foreach (string folder in Directory.GetDirectories(path))
            {
                AddInactivePlan(folder, path, active, info);
                foreach (string plan in Directory.GetDirectories(folder))
                {
                    AddInactivePlan(plan, path, active, info);
                }
            }
            DBG.INFO("BackupPlansHelper::GetInactiveBackups() - " + (backupList.Count - known) + " inactive plans in " + path);
            return Jobs(backupList);
        }

        /// <summary>
        /// Where a plan GetAllExternalDevicesBackupsFromPath found is kept; null for a name it did
        /// not list.
        /// </summary>
        public static BackupDestinationInfo GetDestinationInfo(BackupPlanInfo info, string planName)
        {
            if (!info.BackupList.ContainsKey(planName))
            {
                return null;
            }
            BackupDestinationInfo dest = new BackupDestinationInfo();
            dest.ProviderID = HardDiskProviderID;
            dest.BackupDestPath = (string)info.BackupList[planName];
            dest.BackupPlanName = planName;
            return dest;
        }
    }
}
