using System;
using System.Reflection;

namespace Tanagra.Utility
{
    /// <summary>
    /// Version and build of the running program.
    /// </summary>
    public static class VersionInfo
    {
        /// <summary>
        /// Version of the program's assembly, e.g. "1.0.0.0".
        /// </summary>
        public static string GetBuildVersion()
        {
            Assembly a = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return a.GetName().Version.ToString();
        }

        /// <summary>
        /// The OEM the build is made for (ProductInfo/OEM of the user settings, lower case), e.g. "wd";
        /// empty for the maker's own build.
        /// </summary>
        public static string GetBuildType()
        {
            return ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.UserSettings,
                ConfigManager.Section.ProductInfo.ToString(), ConfigManager.Key.OEM.ToString(), String.Empty).ToLowerInvariant();
        }
    }
}
