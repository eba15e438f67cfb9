/*
 * Tallies processing rules through ProcessingRuleTallyThread over files that each test writes into
 * its own temporary root. A rule row is built with ProcessingRulesHelper.AddRuleWithFilters, and
 * the tally is started with BeginTally. The tests then poll for the result with a bounded sleep
 * loop. Dispose removes the root after every test.
 */
using System;
using System.IO;
using System.Threading;
using Gartelix.Client;
using Tanagra.DataClad;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class UITallyTests : IDisposable
    {
        /// <summary>
        /// There is no constructor here; each test writes only the files it needs.
        /// </summary>
        private string mRoot = Path.Combine(Path.GetTempPath(), "uitally" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        private void Write(string name, int size)
        {
            string path = Path.Combine(mRoot, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
        }

        [Fact]
        public void RuleTallyCountsANestedFolderOnceAndOnlyTheRuleExtensions()
        {
            Write("a.doc", 10);
            Write("sub/b.doc", 20);
            Write("sub/c.txt", 5);
            string[] docs = new string[] { "*.doc" };
            ProcessingRules rules = new ProcessingRules();
            // The rule holds two recursive *.doc paths, "sub" and its parent mRoot, so sub's files
            // could be counted twice.
            ProcessingRules.ProcessingRuleRow row = ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(),
                true, false, "BackupLite", "Docs", "Include", Guid.NewGuid(),
                new PathSpec(Path.Combine(mRoot, "sub"), true, "", docs, new string[0]),
                new PathSpec(mRoot, true, "", docs, new string[0]));

            // The shell's controller passes Personal for a folder the user added.
            ProcessingRuleTallyThread tally = new ProcessingRuleTallyThread(row, new PathSpec[0],
                ProcessingRuleTallyThread.RuleCategory.Personal);
            // The tally runs in the background: poll up to 100 × 100 ms until two files show.
            tally.BeginTally();
            for (int i = 0; i < 100 && tally.TallyThread.TallyInfo.TotalFiles < 2; i++)
            {
                Thread.Sleep(100);
            }
            // The extra wait gives a double count time to show up as a wrong total.
            Thread.Sleep(200);

            // The nested "sub" path is folded into mRoot, leaving one path, and a.doc 10 + b.doc
            // 20 = 30 bytes; c.txt is not a rule extension.
            Assert.Equal(new string[] { mRoot }, tally.PathList);
            // The category reported is Folder even though Personal was passed in.
            Assert.Equal(ProcessingRuleTallyThread.RuleCategory.Folder, tally.ProcessingRuleCategory);
            Assert.Equal(2, tally.TallyThread.TallyInfo.TotalFiles);
            Assert.Equal(30, tally.TallyThread.TallyInfo.TotalBytes);
        }

        [Fact]
        public void TagRuleTallyCountsOnlyThePicturesCarryingTheTag()
        {
            // This file is zeros only and carries no tag.
            Write("sub/b.jpg", 10);
            File.WriteAllText(Path.Combine(mRoot, "a.jpg"), "<dc:subject><rdf:Bag><rdf:li>Beach</rdf:li></rdf:Bag></dc:subject>");
            ProcessingRules rules = new ProcessingRules();
            ProcessingRules.ProcessingRuleRow row = ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(),
                true, false, "BackupLite", "Beach", "Include", Guid.NewGuid(),
                new PathSpec(mRoot, true, "", new string[0], new string[] { "Beach" }, new string[0]));

            ProcessingRuleTallyThread tally = new ProcessingRuleTallyThread(row, new PathSpec[0],
                ProcessingRuleTallyThread.RuleCategory.Personal);
            bool done = false;
            // A progress event with an empty Path marks the end of the tally.
            tally.SetNotify(delegate(object sender, FSTally2Command.Tally2ProgressEventArgs args) { done = args.Path.Length == 0; });
            tally.BeginTally();
            for (int i = 0; i < 100 && !done; i++)
            {
                Thread.Sleep(100);
            }

            Assert.Equal("Beach", tally.Tag);
            Assert.Equal(1, tally.TallyThread.TallyInfo.TotalFiles);
        }
    }
}
