/*
 * Checks the rule model: PathSpec matching, finding ProcessingRules rows by rule and plan id, a
 * save and reload through ProcessingRulesManager, and loading the default rules file from the
 * source tree. The save-and-reload test works on the shared ProcessingRulesManager.Instance and
 * changes its PathToRules, so its changes stay visible to other tests in the same process.
 */
using System;
using System.IO;
using Tanagra.DataClad;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ExclusionPathMatchesItsFolderAndOnlyItsSubfoldersWhenAsked()
        {
            // With the true flag the spec reaches any depth below the folder. Matching ignores
            // case, as the lowercase path shows, and needs a separator after the folder name, so
            // TempFiles does not match Temp.
            PathSpec deep = new PathSpec(@"C:\Users\Ann\Temp", true, "");
            Assert.True(deep.Matches(@"c:\users\ann\temp\a\b.doc"));
            Assert.False(deep.Matches(@"C:\Users\Ann\TempFiles\b.doc"));

            // With false, only files directly in the folder match, and one in sub is refused.
            PathSpec flat = new PathSpec("/home/ann/tmp", false, "");
            Assert.True(flat.Matches("/home/ann/tmp/b.doc"));
            Assert.False(flat.Matches("/home/ann/tmp/sub/b.doc"));

            // The include filters limit matches to *.jpg, compared without regard to case, so
            // IMG.JPG matches and notes.txt does not.
            PathSpec jpgOnly = new PathSpec("/home/ann", true, "", new string[] { "*.jpg" }, new string[0]);
            Assert.True(jpgOnly.Matches("/home/ann/x/IMG.JPG"));
            Assert.False(jpgOnly.Matches("/home/ann/x/notes.txt"));
        }

        [Fact]
        public void RuleIsFoundByIdInItsOwnPlanOnly()
        {
            Guid ruleId = Guid.NewGuid();
            Guid plan = Guid.NewGuid();
            ProcessingRules rules = new ProcessingRules();
            ProcessingRulesHelper.AddRuleWithFilters(rules, ruleId, true, false, "BackupLite", "Docs", "Include", plan,
                new PathSpec("/docs", true, "Docs"));

            // An empty plan id in RuleMatch finds the rule whatever its plan, while a different
            // plan's id finds nothing.
            Assert.NotNull(ProcessingRulesHelper.GetRuleByRuleId(rules, new RuleMatch(plan, ruleId)));
            Assert.NotNull(ProcessingRulesHelper.GetRuleByRuleId(rules, new RuleMatch(Guid.Empty, ruleId)));
            Assert.Null(ProcessingRulesHelper.GetRuleByRuleId(rules, new RuleMatch(Guid.NewGuid(), ruleId)));
            // With true the filter yields the plan's single rule and with false an empty set,
            // since every rule here belongs to plan.
            Assert.Single(ProcessingRulesHelper.FilterByProviderID(rules, plan.ToString(), true).ProcessingRule.Rows);
            Assert.Empty(ProcessingRulesHelper.FilterByProviderID(rules, plan.ToString(), false).ProcessingRule.Rows);
        }

        [Fact]
        public void RulesSavedAreLoadedBackWithPathsFiltersAndExceptions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rules" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(dir, "BackupRules.xml");
            try
            {
                Guid plan = Guid.NewGuid();
                // Uses the manager's shared rule set, cleared first so only this test's rules
                // count.
                ProcessingRules rules = ProcessingRulesManager.Instance.Rules;
                rules.Clear();
                ProcessingRules.ProcessingRuleRow pics = ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(),
                    true, false, "BackupLite", "Pictures", "Include", plan,
                    new PathSpec("/home/ann/Pictures", true, "", new string[] { "*.jpg", "*.png" }, new string[0]));
                // The same exception is added twice, and *.png is also one of the rule's filters.
                // After the fixup and reload, the loaded rule's filters are only *.jpg.
                rules.Exception.AddExceptionRow("*.png", pics);
                rules.Exception.AddExceptionRow("*.png", pics);
                ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, "BackupLite", "Temp",
                    "Exclude", plan, new PathSpec("/home/ann/Pictures/tmp", true, ""));
                // Adding the plan's rules to the set again duplicates them. FixupRules must then
                // return true, and the reload below finds only two rules.
                ProcessingRulesHelper.AddRules(rules, ProcessingRulesHelper.FilterByProviderID(rules, plan.ToString(), true));
                Assert.True(ProcessingRulesManager.Instance.FixupRules(rules));
                // The test never creates dir, so SafeSave must create it; the finally deletes it.
                ProcessingRulesManager.Instance.SafeSave(file);

                // Pointing PathToRules at the saved file makes LoadRules read it back into
                // Instance.Rules.
                ProcessingRulesManager.PathToRules = file;
                ProcessingRulesManager.Instance.LoadRules();
                ProcessingRules loaded = ProcessingRulesManager.Instance.Rules;

                Assert.Equal(2, loaded.ProcessingRule.Rows.Count);
                ProcessingRules.ProcessingRuleRow row = (ProcessingRules.ProcessingRuleRow)loaded.ProcessingRule.Select("Action = 'Include'")[0];
                Assert.Equal(new string[] { "*.jpg" }, ProcessingRulesHelper.GetFilters(row));
                // PathsForRules with true yields one path, and ExclusionPathsForRules yields the
                // Exclude rule's path.
                Assert.Single(ProcessingRulesHelper.PathsForRules(loaded, true));
                Assert.Equal("/home/ann/Pictures/tmp", ProcessingRulesHelper.ExclusionPathsForRules(loaded)[0].Path);

                // Deleting by the plan id in string form removes its rules and their path rows
                // from the loaded set.
                ProcessingRulesManager.Instance.DeleteRulesByInstanceId(plan.ToString());
                Assert.Empty(loaded.ProcessingRule.Rows);
                Assert.Empty(loaded.Path.Rows);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ShippedDefaultRulesLoadIntoTheRuleSet()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder holding Gartelix.sln. If none exists,
            // GetDirectoryName eventually returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Gartelix.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            ProcessingRules rules = new ProcessingRules();
            // The relative path uses '/', which works where that is a directory separator.
            rules.ReadXml(Path.Combine(dir, "Gartelix.Client.BackupLite/config/DefaultRules.xml"));

            // A shipped rule is looked up by its fixed id with an empty plan id, so its plan is
            // not checked.
            ProcessingRules.ProcessingRuleRow docs = ProcessingRulesHelper.GetRuleByRuleId(rules,
                new RuleMatch(Guid.Empty, new Guid("9C7D0D25-8943-45E9-A484-951A8F6A2315")));
            Assert.True(docs.Enabled);
            Assert.Equal("[MyDocuments]", ProcessingRulesHelper.GetPathsForRule(docs)[0].Path);
            Assert.True(ProcessingRulesHelper.IsRuleItemExist(rules, "1abd4004-2f41-4a3d-93f9-62f56ca86bc7"));
        }
    }
}
