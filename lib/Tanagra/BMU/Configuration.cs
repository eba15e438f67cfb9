using System;
using System.Collections;
using System.IO;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.BMU.Configuration
{
    /// <summary>
    /// How a new plan compares with the plans already at its destination.
    /// </summary>
    public enum ValidateResult
    {
        Success,
        Failure,
        Error,
        AlreadyExists,
        ExistsInactive
    }

    /// <summary>
    /// The settings of a folder sync plan made by the wizard.
    /// </summary>
    public class WizardConfigInfo
    {
        public Guid JobID;
        public string LeftFolder;
        public string RightFolder;
    }

    /// <summary>
    /// Creates and removes plans in the configuration.
    /// </summary>
    public static class ConfigLogic
    {
        /// <summary>
        /// Saves a new plan's settings as ConfigManager.PathToInstanceSettings(id): the settings
        /// the caller wrote (provider_instance_settings, a file that is moved in place), plus the
        /// Instance section (provider_type, provider_name, provider_instance_id,
        /// provider_instance_name) by which the engine loads the plan's provider, and the id as the
        /// plan's rules name it (ID), by which the screens find the rules. Returns the id.
        /// </summary>
        public static string CreateInstance(Hashtable config)
        {
            string id = Convert.ToString(config["provider_instance_id"]);
            if (id.Length == 0)
            {
                id = Guid.NewGuid().ToString().ToUpper();
            }
            // The engine names the file by the Guid's own text.
            string path = ConfigManager.Instance.PathToInstanceSettings(new Guid(id).ToString());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Settings temp = config["provider_instance_settings"] as Settings;
            if (temp != null && File.Exists(temp.XMLFileName))
            {
                File.Copy(temp.XMLFileName, path, true);
                File.Delete(temp.XMLFileName);
            }
            Settings settings = new Settings(string.Empty, path);
            settings.SaveSettingStr("Instance", "provider_type", Convert.ToString(config["provider_type"]));
            settings.SaveSettingStr("Instance", "provider_name", Convert.ToString(config["provider_name"]));
            settings.SaveSettingStr("Instance", "provider_instance_id", new Guid(id).ToString());
            settings.SaveSettingStr("Instance", "provider_instance_name", Convert.ToString(config["provider_instance_name"]));
            settings.SaveSettingStr("Instance", "ID", id);
            DBG.INFO("ConfigLogic::CreateInstance() - " + id + " " + config["provider_name"]);
            return id;
        }

        /// <summary>
        /// Saves a folder sync plan: its left folder is the source, its right folder the destination.
        /// </summary>
        public static string CreateInstance(WizardConfigInfo info)
        {
            Hashtable config = new Hashtable();
            config["provider_instance_id"] = info.JobID.ToString();
            config["provider_instance_name"] = Path.GetFileName(info.LeftFolder);
            string id = CreateInstance(config);
            Settings settings = new Settings(string.Empty, ConfigManager.Instance.PathToInstanceSettings(id));
            settings.SaveSettingStr("ProviderSettings", "usermachine", Path.GetFileName(info.LeftFolder));
            settings.SaveSettingStr("ProviderSettings", "dest", info.RightFolder);
            return id;
        }

        /// <summary>
        /// Removes the rules of one plan.
        /// </summary>
        public static void DeleteRules(ProcessingRules rules, string instanceId)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule.Select())
            {
                if (string.Equals(row.ProviderID, instanceId, StringComparison.OrdinalIgnoreCase))
                {
                    rules.ProcessingRule.RemoveProcessingRuleRow(row);
                }
            }
        }
    }
}

namespace Tanagra.BMU.Login
{
    using System.Windows.Forms;

    /// <summary>
    /// Signs the user in to the online account.
    /// </summary>
    public class LoginWizard
    {
        public DialogResult RunWizard(Hashtable settings)
        {
            // The online account belongs to the online backup job, not written yet.
            throw new NotImplementedException("LoginWizard.RunWizard");
        }
    }
}

namespace Tanagra.BMU.Tools
{
    using System.Windows.Forms;

    /// <summary>
    /// Lists the messages of a plan's log (its DataSource).
    /// </summary>
    public class MessageListBox : ListBox
    {
    }
}
