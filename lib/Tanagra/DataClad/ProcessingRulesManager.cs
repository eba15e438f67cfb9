using System;
using System.Collections;
using System.IO;
using Tanagra.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// Holds the rules of every backup plan (BackupRules.xml in the application data folder) and
    /// saves them.
    /// </summary>
    public class ProcessingRulesManager
    {
        #region Members

        private static readonly ProcessingRulesManager mInstance = new ProcessingRulesManager();
        private static string mPathToRules;
        private ProcessingRules mRules = new ProcessingRules();

        #endregion

        #region Properties

        public static ProcessingRulesManager Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// Full path of the rules file; set before LoadRules.
        /// </summary>
        public static string PathToRules
        {
            get { return mPathToRules; }
            set { mPathToRules = value; }
        }

        public ProcessingRules Rules
        {
            get { return mRules; }
        }

        #endregion

        #region Load and save

        /// <summary>
        /// Reads the rules file; without one the rule set starts empty.
        /// </summary>
        public void LoadRules()
        {
            ProcessingRules rules = new ProcessingRules();
            if (mPathToRules != null && File.Exists(mPathToRules))
            {
                rules.ReadXml(mPathToRules);
                DBG.INFO("ProcessingRulesManager::LoadRules() - " + rules.ProcessingRule.Rows.Count + " rules from " + mPathToRules);
            }
            mRules = rules;
        }

        /// <summary>
        /// Writes the rules to a temporary file first and puts it in place only once written whole,
        /// so a failed save leaves the old file.
        /// </summary>
        public void SafeSave(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            string temp = path + ".tmp";
            lock (this)
            {
                mRules.WriteXml(temp);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(temp, path);
            }
            DBG.INFO("ProcessingRulesManager::SafeSave() - saved " + path);
        }

        #endregion

        #region Edit

        public void DeleteRulesByInstanceId(string instanceId)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in mRules.ProcessingRule.Select())
            {
                if (ProcessingRulesHelper.SameId(row.ProviderID, instanceId))
                {
                    mRules.ProcessingRule.RemoveProcessingRuleRow(row);
                }
            }
        }

        /// <summary>
        /// Removes repeated rules (same rule id in the same plan) and repeated exceptions of a rule.
        /// Returns true when something was removed.
        /// </summary>
        public bool FixupRules(ProcessingRules rules)
        {
            bool removed = false;
            Hashtable seen = new Hashtable();
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule.Select())
            {
                string key = ((row.ProviderID ?? string.Empty) + "|" + row.ID).ToUpperInvariant();
                if (seen.ContainsKey(key))
                {
                    rules.ProcessingRule.RemoveProcessingRuleRow(row);
                    removed = true;
                    continue;
                }
                seen[key] = row;
                Hashtable exceptions = new Hashtable();
                foreach (ProcessingRules.ExceptionRow exception in row.GetExceptionRows())
                {
                    string ext = (exception.Exception_text ?? string.Empty).ToUpperInvariant();
                    if (exceptions.ContainsKey(ext))
                    {
                        rules.Exception.RemoveExceptionRow(exception);
                        removed = true;
                    }
                    exceptions[ext] = exception;
                }
            }
            return removed;
        }

        #endregion
    }
}
