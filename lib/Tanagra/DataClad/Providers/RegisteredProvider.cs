using System;
using System.IO;
using System.Reflection;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// A provider listed in providers\RegisteredProviders.xml. The file lists, per product type
    /// (section = ConfigManager.ProductType), key = a name and value = the provider id; then one
    /// section per provider id (upper case) with the keys Name, Type ("Backup", ...), FriendlyName,
    /// LongDescription, AllowConfig, Assembly (file name) and Class (full type name).
    /// </summary>
    public class RegisteredProvider
    {
        #region Members

        private static Settings mSettings;

        private string mId;
        private string mName;
        private string mType;
        private string mFriendlyName;
        private string mLongDescription;
        private bool mAllowConfig;
        private string mAssembly;
        private string mClass;

        #endregion

        #region Registry

        /// <summary>
        /// Opens the registry file; GetRegisteredProvider reads from it.
        /// </summary>
        public static Settings LoadRegisteredProviderSettings(string path)
        {
            mSettings = new Settings("RegisteredProviders", path);
            return mSettings;
        }

        /// <summary>
        /// The provider of the id in the loaded registry.
        /// </summary>
        public static RegisteredProvider GetRegisteredProvider(Guid id)
        {
            string section = id.ToString().ToUpper();
            RegisteredProvider provider = new RegisteredProvider();
            provider.mId = section;
            provider.mName = mSettings.GetSettingStr(section, "Name", string.Empty);
            provider.mType = mSettings.GetSettingStr(section, "Type", string.Empty);
            provider.mFriendlyName = mSettings.GetSettingStr(section, "FriendlyName", provider.mName);
            provider.mLongDescription = mSettings.GetSettingStr(section, "LongDescription", provider.mFriendlyName);
            provider.mAllowConfig = Convert.ToBoolean(mSettings.GetSettingStr(section, "AllowConfig", bool.FalseString));
            provider.mAssembly = mSettings.GetSettingStr(section, "Assembly", string.Empty);
            provider.mClass = mSettings.GetSettingStr(section, "Class", string.Empty);
            return provider;
        }

        /// <summary>
        /// Makes the provider's class from its assembly, looked for in configPath and then in the
        /// program folder.
        /// </summary>
        public static IProvider LoadProvider(string configPath, RegisteredProvider provider)
        {
            string file = Path.Combine(configPath, provider.mAssembly);
            if (!File.Exists(file))
            {
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, provider.mAssembly);
            }
            DBG.INFO("RegisteredProvider::LoadProvider() - " + provider.mClass + " from " + file);
            Type type = Assembly.LoadFrom(file).GetType(provider.mClass, true);
            IProvider instance = (IProvider)Activator.CreateInstance(type, true);
            BackupProviderBase backupProvider = instance as BackupProviderBase;
            if (backupProvider != null)
            {
                backupProvider.Init(new ProviderInfo(new Guid(provider.mId), provider.mName));
            }
            return instance;
        }

        #endregion

        #region Properties

        /// <summary>The provider id, upper case.</summary>
        public string Id
        {
            get { return mId; }
        }

        public string Name
        {
            get { return mName; }
        }

        public string Type
        {
            get { return mType; }
        }

        public string FriendlyName
        {
            get { return mFriendlyName; }
            set { mFriendlyName = value; }
        }

        public string LongDescription
        {
            get { return mLongDescription; }
            set { mLongDescription = value; }
        }

        public bool AllowConfig
        {
            get { return mAllowConfig; }
        }

        #endregion
    }
}
