using System;
using System.Collections;
using System.IO;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.DataClad
{
    /// <summary>
    /// The backup plans of this computer, read from their settings files
    /// (ConfigManager.InstanceDir\&lt;id&gt;.xml: ProviderSettings/usermachine = plan name,
    /// ProviderSettings/dest = destination folder).
    /// </summary>
    public class BackupSettings
    {
        /// <summary>
        /// The names of the plans backing up to dest, or of all plans when dest is null.
        /// </summary>
        public ArrayList GetActivePlanNamesAtDest(string dest)
        {
            ArrayList names = new ArrayList();
            string dir = ConfigManager.Instance.InstanceDir;
            if (!Directory.Exists(dir))
            {
                return names;
            }
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                Settings settings = new Settings(string.Empty, file);
                string name = settings.GetSettingStr("ProviderSettings", "usermachine", string.Empty);
                string planDest = settings.GetSettingStr("ProviderSettings", "dest", string.Empty);
                if (name.Length > 0 && (dest == null || string.Equals(planDest, dest, StringComparison.OrdinalIgnoreCase)))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// True when a plan of this computer has the name (in any case).
        /// </summary>
        public bool PlanNameExists(string name)
        {
            foreach (string plan in GetActivePlanNamesAtDest(null))
            {
                if (string.Equals(plan, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
