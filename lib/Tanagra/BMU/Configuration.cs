using System;
using System.Collections;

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
        public static string CreateInstance(Hashtable config)
        {
            // Registering a plan with the engine belongs to the backup job, not written yet.
            throw new NotImplementedException("ConfigLogic.CreateInstance");
        }

        public static string CreateInstance(WizardConfigInfo info)
        {
            throw new NotImplementedException("ConfigLogic.CreateInstance");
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
