using System;
using System.Collections.Generic;
using XMLSettings;

namespace Tanagra.Utility
{
    /// <summary>
    /// The settings of the backup plans (instances): one XML settings file per plan id at
    /// <see cref="ConfigManager.PathToInstanceSettings"/> (instances\&lt;id&gt;.xml in the product data path).
    /// </summary>
    public class InstanceManager
    {
        #region Members

        private static readonly object mLock = new object();
        private static InstanceManager mInstance = null;
        private readonly Dictionary<string, Settings> mSettings = new Dictionary<string, Settings>();

        #endregion

        #region Instance

        public static InstanceManager Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = new InstanceManager();
                    }
                    return mInstance;
                }
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// (Re)opens the settings file of a plan, after it was written or replaced.
        /// </summary>
        public Settings LoadSettings(string instanceId)
        {
            DBG.INFO("InstanceManager::LoadSettings() - " + instanceId);
            Settings s = new Settings(instanceId, ConfigManager.Instance.PathToInstanceSettings(instanceId));
            lock (mSettings)
            {
                mSettings[instanceId] = s;
            }
            return s;
        }

        /// <summary>
        /// A value of a plan's settings, or the default when the plan, section or key is missing.
        /// </summary>
        public string GetSettingStr(string instanceId, string section, string key, string defaultValue)
        {
            Settings s;
            lock (mSettings)
            {
                mSettings.TryGetValue(instanceId, out s);
            }
            return (s ?? LoadSettings(instanceId)).GetSettingStr(section, key, defaultValue);
        }

        #endregion
    }
}
