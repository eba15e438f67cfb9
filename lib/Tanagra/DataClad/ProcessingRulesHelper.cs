using System;
using System.Collections;
using System.Data;
using Tanagra.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// Reads and edits rule sets (ProcessingRules): rules of one plan, their paths and filters.
    /// Rule and provider ids compare without regard to case.
    /// </summary>
    public static class ProcessingRulesHelper
    {
        #region Copy and filter

        /// <summary>
        /// A copy of the rule set that can be edited without touching the original.
        /// </summary>
        public static ProcessingRules CopyHack(ProcessingRules rules)
        {
            ProcessingRules copy = new ProcessingRules();
            AddRules(copy, rules);
            return copy;
        }

        /// <summary>
        /// Appends copies of every rule of src (with its paths and exceptions) to dst.
        /// </summary>
        public static void AddRules(ProcessingRules dst, ProcessingRules src)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in src.ProcessingRule.Select())
            {
                CopyRule(dst, row);
            }
        }

        /// <summary>
        /// The rules of one plan, as a new rule set.
        /// </summary>
        public static ProcessingRules FilterByProviderID(ProcessingRules rules, string providerId, bool ignoreCase)
        {
            ProcessingRules filtered = new ProcessingRules();
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                if (string.Equals(row.ProviderID ?? string.Empty, providerId ?? string.Empty,
                    ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    CopyRule(filtered, row);
                }
            }
            return filtered;
        }

        /// <summary>
        /// FilterByProviderID keeps no cache: there is nothing to clear.
        /// </summary>
        public static void ClearFilteredRuleCache()
        {
        }

        private static ProcessingRules.ProcessingRuleRow CopyRule(ProcessingRules dst, ProcessingRules.ProcessingRuleRow row)
        {
            ProcessingRules.ProcessingRuleRow copy = (ProcessingRules.ProcessingRuleRow)dst.ProcessingRule.NewRow();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (column.ColumnMapping != MappingType.Hidden)
                {
                    copy[column.ColumnName] = row[column];
                }
            }
            dst.ProcessingRule.Rows.Add(copy);
            foreach (ProcessingRules.PathRow path in row.GetPathRows())
            {
                dst.Path.AddPathRow(path.Path_text, path.SubFolders, path.Name, path.IncludeExt, path.ExcludeExt,
                    path.Tags, copy);
            }
            foreach (ProcessingRules.ExceptionRow exception in row.GetExceptionRows())
            {
                dst.Exception.AddExceptionRow(exception.Exception_text, copy);
            }
            return copy;
        }

        #endregion

        #region Edit

        /// <summary>
        /// Adds a rule with its paths; the path's extension and tag filters go with them.
        /// </summary>
        public static ProcessingRules.ProcessingRuleRow AddRuleWithFilters(ProcessingRules rules, Guid ruleId,
            bool enabled, bool hidden, string ruleType, string name, string action, Guid providerId,
            params PathSpec[] paths)
        {
            ProcessingRules.ProcessingRuleRow row = rules.ProcessingRule.AddProcessingRuleRow(
                ruleId.ToString().ToUpper(), providerId.ToString().ToUpper(), name, action, enabled, ruleType);
            row.Hidden = hidden;
            foreach (PathSpec path in paths)
            {
                rules.Path.AddPathRow(path.Path, path.SubFolders, path.Name, Join(path.IncludeExtensions),
                    Join(path.ExcludeExtensions), Join(path.Tags), row);
            }
            return row;
        }

        /// <summary>
        /// Moves the rules of one plan (oldId; "" also matches rules without one) to another.
        /// </summary>
        public static void ReplaceProviderID(ProcessingRules rules, string oldId, string newId)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                if (SameId(row.ProviderID ?? string.Empty, oldId))
                {
                    row.ProviderID = newId;
                }
            }
        }

        /// <summary>
        /// Writes each rule's exceptions into its paths' excluded extensions, so the paths alone
        /// tell what the plan takes.
        /// </summary>
        public static void UpdateFilterToProviderRule(ProcessingRules rules, bool removeExceptions)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                ArrayList excluded = new ArrayList();
                foreach (ProcessingRules.ExceptionRow exception in row.GetExceptionRows())
                {
                    excluded.Add(exception.Exception_text);
                    if (removeExceptions)
                    {
                        rules.Exception.RemoveExceptionRow(exception);
                    }
                }
                if (excluded.Count == 0)
                {
                    continue;
                }
                foreach (ProcessingRules.PathRow path in row.GetPathRows())
                {
                    ArrayList all = new ArrayList(Split(path.ExcludeExt));
                    foreach (string ext in excluded)
                    {
                        if (!all.Contains(ext))
                        {
                            all.Add(ext);
                        }
                    }
                    path["ExcludeExt"] = Join((string[])all.ToArray(typeof(string)));
                }
            }
        }

        #endregion

        #region Find

        public static ProcessingRules.ProcessingRuleRow GetRuleByRuleId(ProcessingRules rules, RuleMatch match)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                if (match.Matches(row))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// The rule of the plan whose paths carry the tag, or null.
        /// </summary>
        public static ProcessingRules.ProcessingRuleRow GetRuleByTag(ProcessingRules rules, string providerId, string tag)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                if (SameId(row.ProviderID, providerId) && Array.IndexOf(GetTags(row), tag) >= 0)
                {
                    return row;
                }
            }
            return null;
        }

        public static bool IsRuleItemExist(DataRow[] rules, string rowId)
        {
            foreach (DataRow row in rules)
            {
                if (SameId(((ProcessingRules.ProcessingRuleRow)row).ID, rowId))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Paths and filters

        /// <summary>
        /// The paths of the enabled Include rules (of all rules when enabledOnly is false), with special
        /// folders resolved to this machine's folders.
        /// </summary>
        public static PathSpec[] PathsForRules(ProcessingRules rules, bool enabledOnly)
        {
            return PathsForAction(rules, ProcessingRulesAction.Include, enabledOnly);
        }

        /// <summary>
        /// The paths of the enabled Exclude rules.
        /// </summary>
        public static PathSpec[] ExclusionPathsForRules(ProcessingRules rules)
        {
            return PathsForAction(rules, ProcessingRulesAction.Exclude, true);
        }

        private static PathSpec[] PathsForAction(ProcessingRules rules, ProcessingRulesAction action, bool enabledOnly)
        {
            ArrayList paths = new ArrayList();
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule)
            {
                if (row.Action == action.ToString() && (row.Enabled || !enabledOnly))
                {
                    paths.AddRange(GetActualPathsForRule(row));
                }
            }
            return (PathSpec[])paths.ToArray(typeof(PathSpec));
        }

        /// <summary>
        /// The rule's paths as stored (special folders not resolved).
        /// </summary>
        public static PathSpec[] GetPathsForRule(ProcessingRules.ProcessingRuleRow row)
        {
            ArrayList paths = new ArrayList();
            foreach (ProcessingRules.PathRow path in row.GetPathRows())
            {
                paths.Add(new PathSpec(path.Path_text, path.SubFolders, path.Name, Split(path.IncludeExt),
                    Split(path.Tags), Split(path.ExcludeExt)));
            }
            return (PathSpec[])paths.ToArray(typeof(PathSpec));
        }

        /// <summary>
        /// The extensions the rule takes ("*.jpg"), less its exceptions; {"*.*"} when it takes all.
        /// </summary>
        public static string[] GetFilters(ProcessingRules.ProcessingRuleRow row)
        {
            ArrayList filters = new ArrayList();
            foreach (PathSpec path in GetPathsForRule(row))
            {
                foreach (string ext in path.IncludeExtensions)
                {
                    if (!filters.Contains(ext))
                    {
                        filters.Add(ext);
                    }
                }
            }
            foreach (ProcessingRules.ExceptionRow exception in row.GetExceptionRows())
            {
                filters.Remove(exception.Exception_text);
            }
            return filters.Count == 0 ? new string[] { "*.*" } : (string[])filters.ToArray(typeof(string));
        }

        public static bool HasTags(ProcessingRules.ProcessingRuleRow row)
        {
            return GetTags(row).Length > 0;
        }

        public static string[] GetTags(ProcessingRules.ProcessingRuleRow row)
        {
            ArrayList tags = new ArrayList();
            foreach (ProcessingRules.PathRow path in row.GetPathRows())
            {
                foreach (string tag in Split(path.Tags))
                {
                    if (!tags.Contains(tag))
                    {
                        tags.Add(tag);
                    }
                }
            }
            return (string[])tags.ToArray(typeof(string));
        }

        #endregion

        #region Special folders

        /// <summary>
        /// Writes this host's folders in place of the special folder tokens ("[MyDocuments]") of
        /// every path.
        /// </summary>
        public static void ReplaceVirtualDirsWithRealOnes(ProcessingRules rules)
        {
            foreach (ProcessingRules.PathRow path in rules.Path)
            {
                try
                {
                    path.Path_text = SpecialPaths.GetSpecialPath(path.Path_text);
                }
                catch (ArgumentException e)
                {
                    DBG.WARNING("ProcessingRulesHelper::ReplaceVirtualDirsWithRealOnes() - " + e.Message);
                }
            }
        }

        /// <summary>
        /// The rule's paths with special folders resolved; unknown tokens are left out.
        /// </summary>
        public static PathSpec[] GetActualPathsForRule(ProcessingRules.ProcessingRuleRow row)
        {
            ArrayList paths = new ArrayList();
            foreach (PathSpec path in GetPathsForRule(row))
            {
                try
                {
                    paths.Add(new PathSpec(SpecialPaths.GetSpecialPath(path.Path), path.SubFolders, path.Name,
                        path.IncludeExtensions, path.Tags, path.ExcludeExtensions));
                }
                catch (ArgumentException e)
                {
                    DBG.WARNING("ProcessingRulesHelper::GetActualPathsForRule() - " + e.Message);
                }
            }
            return (PathSpec[])paths.ToArray(typeof(PathSpec));
        }

        /// <summary>
        /// The folder of the rule (its first path, resolved), or null for a rule without paths.
        /// </summary>
        public static string GetLiteralPathForRow(ProcessingRules.ProcessingRuleRow row)
        {
            PathSpec[] paths = GetActualPathsForRule(row);
            return paths.Length == 0 ? null : paths[0].Path;
        }

        /// <summary>
        /// The default rules (config\DefaultRules.xml); the same for every provider.
        /// </summary>
        public static ProcessingRules GetDefaultRule(string providerName)
        {
            ProcessingRules rules = new ProcessingRules();
            rules.ReadXml(ConfigManager.Instance.PathToConfig("config\\DefaultRules.xml"));
            return rules;
        }

        #endregion

        #region Helpers

        internal static bool SameId(string a, string b)
        {
            return string.Equals((a ?? string.Empty).Trim('{', '}'), (b ?? string.Empty).Trim('{', '}'),
                StringComparison.OrdinalIgnoreCase);
        }

        private static string Join(string[] items)
        {
            return string.Join(";", items);
        }

        private static string[] Split(string items)
        {
            return items.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion
    }
}
