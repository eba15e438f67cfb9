using System;
using System.Collections;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using XMLSettings;

namespace Tanagra.Utility
{
    /// <summary>
    /// One file extension of a file category: its description and the extension without dot.
    /// </summary>
    public class ExtType
    {
        private readonly string mName;
        private readonly string mExtension;

        public ExtType(string name, string extension)
        {
            mName = name;
            mExtension = extension;
        }

        public string Name
        {
            get { return mName; }
        }

        public string Extension
        {
            get { return mExtension; }
        }
    }

    /// <summary>
    /// The user's choice of extensions in each file category rule (pictures, music ...). It is
    /// kept in the settings file UserRuleOptions.xml in the data folder: one section per rule id,
    /// one key per extension ("jpg") with the value "description,True|False" (checked or not);
    /// a category the file does not hold yet starts with all of its extensions checked.
    /// </summary>
    public class UserRuleDefine
    {
        #region Members

        private const string FILE_NAME = "UserRuleOptions.xml";
        private const string SETTINGS_NAME = "User's Rule options";

        private static readonly UserRuleDefine mInstance = new UserRuleDefine();

        /// <summary>Rule id -> Hashtable of the checked extensions (extension -> ExtType).</summary>
        private readonly Hashtable mExtensions = new Hashtable();

        #endregion

        public static UserRuleDefine Instance
        {
            get { return mInstance; }
        }

        #region Methods

        /// <summary>
        /// The user's extension file, with a section for every file category rule of the default
        /// rules.
        /// </summary>
        public string UserExtOptionFile()
        {
            string file = ConfigManager.Instance.AppDataPath(FILE_NAME);
            Settings settings = new Settings(SETTINGS_NAME, file);
            foreach (ProcessingRules.ProcessingRuleRow row in ProcessingRulesHelper.GetDefaultRule(null).ProcessingRule)
            {
                if (HasFileTypeFilter(row.ID) && settings.GetSettingAll(row.ID) == null)
                {
                    foreach (string ext in Catalogue(row.ID))
                    {
                        settings.SaveSettingStr(row.ID, ext, Description(ext) + ",True");
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// True when the rule is a file category with a list of extensions.
        /// </summary>
        public bool HasFileTypeFilter(string ruleId)
        {
            return Catalogue(ruleId).Length > 0;
        }

        /// <summary>
        /// Reads the rule's extensions from the user's file again; gives them as "*.jpg", all of
        /// them or only the checked ones.
        /// </summary>
        public string[] GetFileTypeExtensions(string ruleId, bool all)
        {
            Hashtable chosen = new Hashtable();
            ArrayList result = new ArrayList();
            string[,] keys = new Settings(SETTINGS_NAME, ConfigManager.Instance.AppDataPath(FILE_NAME)).GetSettingAll(ruleId);
            if (keys == null)
            {
                string[] catalogue = Catalogue(ruleId);
                keys = new string[catalogue.Length, 2];
                for (int i = 0; i < catalogue.Length; i++)
                {
                    keys[i, 0] = catalogue[i];
                    keys[i, 1] = Description(catalogue[i]) + ",True";
                }
            }
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                string[] value = keys[i, 1].Split(',');
                bool isChecked = value.Length > 1 && String.Equals(value[1], Boolean.TrueString, StringComparison.OrdinalIgnoreCase);
                if (isChecked)
                {
                    chosen[keys[i, 0]] = new ExtType(value[0], keys[i, 0]);
                }
                if (all || isChecked)
                {
                    result.Add("*." + keys[i, 0]);
                }
            }
            lock (mExtensions)
            {
                mExtensions[ruleId] = chosen;
            }
            return (string[])result.ToArray(typeof(string));
        }

        /// <summary>
        /// The checked extensions of the rule (extension -> ExtType), as last read.
        /// </summary>
        public Hashtable GetExtensions(string ruleId)
        {
            lock (mExtensions)
            {
                if (mExtensions[ruleId] != null)
                {
                    return (Hashtable)mExtensions[ruleId];
                }
            }
            GetFileTypeExtensions(ruleId, false);
            return GetExtensions(ruleId);
        }

        private static string Description(string ext)
        {
            return ext.ToUpper() + " file";
        }

        /// <summary>
        /// The category's extensions ("jpg"); none for a rule that is no category.
        /// </summary>
        private static string[] Catalogue(string ruleId)
        {
            Guid id;
            string[] types = Guid.TryParse(ruleId, out id) ? KnownApplicationsHelper.Instance.GetFileTypes(id) : new string[0];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = types[i].Substring(2).ToLower();
            }
            return types;
        }

        #endregion
    }
}
