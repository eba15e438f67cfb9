using System;
using System.Collections.Generic;
using System.IO;
using XMLSettings;

namespace Tanagra.Utility
{
    /// <summary>
    /// The program's paths and settings files. Each <see cref="ConfigFile"/> is one XML settings
    /// file (<see cref="Settings"/>) in the product data path; a key missing there is read from the
    /// file of the same name in the program's config folder (shipped defaults), then the caller's
    /// default. Saves go to the product data path, so a normal user can write them.
    /// The account of the signed-in user is kept in the Session file, section "Account".
    /// </summary>
    public class ConfigManager
    {
        #region Enums

        /// <summary>
        /// The settings files; names that mean the same file are aliases.
        /// </summary>
        public enum ConfigFile
        {
            /// <summary>Session.xml: the account and per-session behaviour.</summary>
            Session,
            /// <summary>UserPrefs.xml: the user's preferences and the product info (OEM, type, level).</summary>
            UserSettings, UserSetting = UserSettings, AutoBackup = UserSettings, Connected = UserSettings, UPDATE = UserSettings,
            /// <summary>BackMeUp.xml: backup behaviour.</summary>
            Backup, FileErrorCfgURL = Backup,
            /// <summary>OnlineBackup.xml: the online backup service (console URL, seller id).</summary>
            OnlineBackupSettingsFile, LocalKks = OnlineBackupSettingsFile, DEFAULT = OnlineBackupSettingsFile, PROVIDERS = OnlineBackupSettingsFile
        }

        public enum Section
        {
            Setting, ProductInfo
        }

        public enum Key
        {
            ShowDestinationWarning, OEM
        }

        /// <summary>
        /// Words of the application server's status (App_Server_Status).
        /// </summary>
        public enum ServerStatus
        {
            Overloaded
        }

        #endregion

        #region Members

        private const string ACCOUNT = "Account";
        private static readonly object mLock = new object();
        private static ConfigManager mInstance = null;
        private readonly Dictionary<ConfigFile, Settings> mFiles = new Dictionary<ConfigFile, Settings>();

        #endregion

        #region Instance

        public static ConfigManager Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = new ConfigManager();
                    }
                    return mInstance;
                }
            }
        }

        #endregion

        #region Paths

        /// <summary>
        /// A path in the product data folder (the user's local application data); "" gives the folder.
        /// </summary>
        public string AppDataPath(string relativePath)
        {
            return Path.Combine(Branding.GetProductDataPath(), Native(relativePath));
        }

        /// <summary>
        /// A path under the program folder, e.g. "config\DefaultRules.xml".
        /// </summary>
        public string PathToConfig(string relativePath)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Native(relativePath));
        }

        /// <summary>
        /// A path in the user's data folder (the product data folder).
        /// </summary>
        public string PathToUserData(string relativePath)
        {
            return AppDataPath(relativePath);
        }

        /// <summary>
        /// Folder of the backup plans: one settings file &lt;id&gt;.xml and one folder &lt;id&gt; per plan.
        /// </summary>
        public string InstanceDir
        {
            get { return AppDataPath("instances"); }
        }

        /// <summary>
        /// The settings file of a backup plan.
        /// </summary>
        public string PathToInstanceSettings(string jobId)
        {
            return Path.Combine(InstanceDir, jobId + ".xml");
        }

        public string LogDir
        {
            get { return AppDataPath("logs"); }
        }

        private static string Native(string path)
        {
            return (path ?? String.Empty).Replace('\\', Path.DirectorySeparatorChar);
        }

        #endregion

        #region Settings

        public string GetSettingStr(ConfigFile file, string section, string key, string defaultValue)
        {
            string value = GetFile(file).GetSettingStr(section, key, null);
            if (value == null)
            {
                string shipped = PathToConfig(Path.Combine("config", Path.GetFileName(GetFile(file).XMLFileName)));
                value = new Settings(String.Empty, shipped).GetSettingStr(section, key, defaultValue);
            }
            return value;
        }

        public void SaveSettingStr(ConfigFile file, string section, string key, string value)
        {
            GetFile(file).SaveSettingStr(section, key, value);
        }

        private Settings GetFile(ConfigFile file)
        {
            lock (mFiles)
            {
                Settings s;
                if (!mFiles.TryGetValue(file, out s))
                {
                    string name = file == ConfigFile.Session ? "Session.xml"
                        : file == ConfigFile.UserSettings ? "UserPrefs.xml"
                        : file == ConfigFile.Backup ? "BackMeUp.xml" : "OnlineBackup.xml";
                    s = new Settings(file.ToString(), AppDataPath(name));
                    mFiles[file] = s;
                }
                return s;
            }
        }

        #endregion

        #region Account

        private string Account(string key)
        {
            return GetSettingStr(ConfigFile.Session, ACCOUNT, key, String.Empty);
        }

        private void SetAccount(string key, string value)
        {
            SaveSettingStr(ConfigFile.Session, ACCOUNT, key, value);
        }

        private ulong AccountSize(string key)
        {
            ulong value;
            return UInt64.TryParse(Account(key), out value) ? value : 0;
        }

        /// <summary>
        /// Id of this client installation, made on first use.
        /// </summary>
        public string ClientID
        {
            get
            {
                string id = Account("ClientID");
                if (id == String.Empty)
                {
                    id = Guid.NewGuid().ToString();
                    SetAccount("ClientID", id);
                }
                return id;
            }
        }

        public string UserName { get { return Account("UserName"); } set { SetAccount("UserName", value); } }
        public string FirstName { get { return Account("FirstName"); } set { SetAccount("FirstName", value); } }
        public string LastName { get { return Account("LastName"); } set { SetAccount("LastName", value); } }
        public string ClientEmail { get { return Account("ClientEmail"); } set { SetAccount("ClientEmail", value); } }
        public string ProductKey { get { return Account("ProductKey"); } set { SetAccount("ProductKey", value); } }
        public string BackupOverviewUrl { get { return Account("BackupOverviewUrl"); } set { SetAccount("BackupOverviewUrl", value); } }
        public string App_Server_Status { get { return Account("App_Server_Status"); } set { SetAccount("App_Server_Status", value); } }
        public string ConsumerKey { get { return Account("ConsumerKey"); } set { SetAccount("ConsumerKey", value); } }
        public string ConsumerSecret { get { return Account("ConsumerSecret"); } set { SetAccount("ConsumerSecret", value); } }
        public string AccessToken { get { return Account("AccessToken"); } set { SetAccount("AccessToken", value); } }
        public string AccessTokenSecret { get { return Account("AccessTokenSecret"); } set { SetAccount("AccessTokenSecret", value); } }

        /// <summary>Free bytes of the online account.</summary>
        public ulong AvailableStorage { get { return AccountSize("AvailableStorage"); } set { SetAccount("AvailableStorage", value.ToString()); } }

        /// <summary>Bytes the online account may hold.</summary>
        public ulong MaxStorage { get { return AccountSize("MaxStorage"); } set { SetAccount("MaxStorage", value.ToString()); } }

        /// <summary>True when the online account has no storage limit.</summary>
        public bool UnlimitSpace
        {
            get { return Account("UnlimitSpace").Equals(Boolean.TrueString, StringComparison.OrdinalIgnoreCase); }
            set { SetAccount("UnlimitSpace", value.ToString()); }
        }

        /// <summary>
        /// True when a user is signed in to the online account.
        /// </summary>
        public bool IsValidUser()
        {
            return UserName != String.Empty;
        }

        #endregion

        #region Product

        /// <summary>
        /// Product type (UserPrefs ProductInfo/ProductType), e.g. "Backup" or "Sync"; it names the
        /// section of RegisteredProviders.xml that lists the destinations.
        /// </summary>
        public string ProductType
        {
            get { return GetSettingStr(ConfigFile.UserSettings, Section.ProductInfo.ToString(), "ProductType", String.Empty); }
        }

        /// <summary>
        /// Product level Guid (UserPrefs ProductInfo/ProductLevel).
        /// </summary>
        public string ProductLevel
        {
            get { return GetSettingStr(ConfigFile.UserSettings, Section.ProductInfo.ToString(), "ProductLevel", String.Empty); }
        }

        #endregion
    }
}
