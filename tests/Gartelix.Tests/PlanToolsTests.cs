/*
 * Runs restore by deletion date, the selected-files restore screen, the tag dialog, the prune
 * form, the store's in-use path and plan removal through the facade. Each test works on a plan
 * made by BackupTests.WithPlan and waits for the engine to back up each file before acting. Field
 * reads a non-public field and WaitUntil polls a condition; handlers are invoked through
 * reflection. The results are checked on files in the source folder or in the plan's store folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client;
using Gartelix.Client.UI.ErrorHandlerForms;
using Gartelix.Client.UI.Restore;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    /// <summary>
    /// The restore by date, tag search, prune and plan removal that the fuller client's screens
    /// offer, on plans made as BackupTests.WithPlan does.
    /// </summary>
    public class PlanToolsTests
    {
        /// <summary>
        /// The cast throws if the field holds another type; a missing field name makes GetField
        /// return null, which then throws on GetValue.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart, which is about 10 seconds. It then asserts once
        /// more, so a condition that never holds fails the test. A condition that is already true
        /// returns without sleeping.
        /// </summary>
        private static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(done());
        }

        [Fact]
        public void AFileDeletedAfterItsBackupIsFoundByItsDeletionDayAndRestored()
        {
            // Gives x/y/c.txt, a file two folders below the source folder.
            string deep = Path.Combine("x", "y", "c.txt");
            string src = BackupTests.NewSource("a.txt", "b.txt", deep);
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                BackupTests.WaitFor(plan, a, "a.txt");
                BackupTests.WaitFor(plan, Path.Combine(src, "b.txt"), "b.txt");
                BackupTests.WaitFor(plan, Path.Combine(src, deep), deep);
                IMessageSinkController msc = RestoreTests.Plan(plan);
                // The screen finds the plan's manifest under the plan id its rules give.
                IManifest manifest = SqlManifestFactory.Instance.GetManifest(new ProviderComboBoxItem(
                    msc.GetMessageSinkId().ToString().ToUpper(), string.Empty, null).GetManifestPath(), "sqlite", false);
                File.Delete(a);
                // A file two folders down is listed on its deletion day too.
                File.Delete(Path.Combine(src, deep));
                // Deletions reach the manifest asynchronously, so each folder is polled until it
                // lists a deletion date.
                WaitUntil(() => manifest.EnumDeletedDatesForDirectory(src).Length > 0);
                WaitUntil(() => manifest.EnumDeletedDatesForDirectory(Path.Combine(src, "x", "y")).Length > 0);

                // Built with DateTime.MinValue and only this plan's controller.
                using (RestoreNamespace form = new RestoreNamespace(src, DateTime.MinValue, new[] { msc }))
                {
                    form.Show();
                    // The checked date must be today, in the current culture's short date format.
                    Assert.Equal(DateTime.Now.ToShortDateString(), Field<DevComponents.DotNetBar.ItemPanel>(form, "mDeletedDatesPanel").GetChecked().Text);
                    ListView list = Field<ListView>(form, "mListView");
                    // Both deleted files are listed in this order, including c.txt from the nested
                    // folder.
                    Assert.Equal(new[] { "a.txt", "c.txt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // Only a.txt is ticked before the private restore button handler runs.
                    list.Items[0].Checked = true;
                    form.GetType().GetMethod("mButton2_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                }
                // The restored file holds its original content, which was its own name.
                Assert.Equal("a.txt", File.ReadAllText(a));
            });
        }

        [Fact]
        public void ContinueAfterGoingBackHandsOnEachChosenFileOnce()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                BackupTests.WaitFor(plan, a, "a.txt");
                using (Form host = new Form())
                {
                    RestoreSelectedFilesCtrl screen = new RestoreSelectedFilesCtrl(RestoreTests.Plan(plan));
                    host.Controls.Add(screen);
                    host.Show();
                    RestoreItem[] chosen = null;
                    screen.ContinueClicked += (first, task, items) => chosen = items;
                    // All versions of a.txt, as ticking it in the file list chooses it.
                    screen.GetType().GetMethod("AddToRestoreFiles", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(screen, new object[] { "*" + Field<string>(screen, "mSplitChar") + a });
                    // Continue is clicked twice, as after going back to this screen and continuing
                    // again.
                    for (int i = 0; i < 2; i++)
                    {
                        screen.GetType().GetMethod("mContinueButton_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(screen, new object[] { null, null });
                    }
                    // Exactly one item for a.txt must be handed on, not one per click.
                    Assert.Equal(new[] { a }, chosen.Select(item => item.Path));
                }
            });
        }

        [Fact]
        public void TheTagDialogListsTheBackedUpPicturesWithTheCheckedTag()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                // An XMP subject block with the single tag "Beach", written as the content of each
                // .jpg.
                string xmp = "<dc:subject><rdf:Bag><rdf:li>Beach</rdf:li></rdf:Bag></dc:subject>";
                string photo = Path.Combine(src, "sea.jpg");
                File.WriteAllText(photo, xmp);
                Directory.CreateDirectory(Path.Combine(src, "excluded"));
                File.WriteAllText(Path.Combine(src, "excluded", "left.jpg"), xmp);
                // Reads the tags of the folder's pictures into the tagging database under
                // "Keywords", so the dialog has "Beach" to list.
                TaggingDB.Instance.GetTagsFromFolder(src, "Keywords");
                // The plan's tag rule, as the tag page adds and saves it; the engine backs the pictures up.
                IMessageSinkController msc = RestoreTests.Plan(plan);
                ProcessingRulesHelper.AddRuleWithFilters(ProcessingRulesManager.Instance.Rules, Guid.NewGuid(), true, false,
                    "BackupLite", "Beach", "Include", msc.GetMessageSinkId(), new PathSpec(src, true, "", new[] { "*.jpg" }, new[] { "Beach" }, new string[0]));
                // Saves the rules to the same BackupRules.xml the engine reads.
                ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));
                // The stored copy must hold the picture's content, so the engine has backed it up
                // under the new rule.
                BackupTests.WaitFor(plan, photo, xmp);

                // Switching the restore screen's search to tags shows its tags button, whose dialog
                // gets the plan's rules.
                System.Data.DataRow[] rows;
                using (Form host = new Form())
                {
                    RestoreSelectedFilesCtrl screen = new RestoreSelectedFilesCtrl(msc);
                    host.Controls.Add(screen);
                    host.Show();
                    // Invoking the second custom button handler switches the search to tags.
                    screen.GetType().GetMethod("mSearchTextBox_ButtonCustom2Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(screen, new object[] { null, null });
                    Assert.True(Field<Button>(screen, "mDisplayTagsButton").Visible);
                    // The rule rows are taken while the screen is still alive, before the host
                    // form is disposed.
                    rows = Field<System.Data.DataRow[]>(screen, "mRuleRows");
                }
                using (TagsListForm form = new TagsListForm((IBackupProvider)msc.GetProvider(), rows))
                {
                    form.Show();
                    CheckedListBox tags = form.Controls.OfType<CheckedListBox>().Single();
                    Assert.Equal(new object[] { "Beach" }, tags.Items.Cast<object>());
                    tags.SetItemChecked(0, true);
                    form.Controls.OfType<Button>().Single().PerformClick();
                    // Only sea.jpg is expected, so the tagged picture in the excluded subfolder
                    // must not match.
                    Assert.Equal(new object[] { photo }, form.MatchedFiles.ToArray());
                }
            });
        }

        [Fact]
        public void PruneRemovesTheCheckedOldVersionAndTheOlderOneTakesItsPlace()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 2, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                // WaitFor returns the path of the stored copy, which is checked again after the
                // prune.
                string stored = BackupTests.WaitFor(plan, a, "a.txt");
                BackupTests.Change(a, "v1", 1);
                BackupTests.WaitFor(plan, a, "v1");
                BackupTests.Change(a, "v2", 2);
                BackupTests.WaitFor(plan, a, "v2");
                IMessageSinkController msc = RestoreTests.Plan(plan);

                using (PruneBackupsForm form = new PruneBackupsForm(msc))
                {
                    form.Show();
                    ListView list = Field<ListView>(form, "mBackupItemsListView");
                    // Three versions are listed: the original and the two changes.
                    Assert.Equal(3, list.Items.Count);
                    list.Items[1].Checked = true;
                    ((BackupProviderBase)msc.GetProvider()).RemoveInstances(form.SelectedInstances);
                }
                // After removal the newest content stays in the stored file, the original moves to
                // .1 and .2 no longer exists. This means the checked item at index 1 was the v1
                // version.
                Assert.Equal("v2", File.ReadAllText(stored));
                Assert.Equal("a.txt", File.ReadAllText(stored + ".1"));
                Assert.False(File.Exists(stored + ".2"));
            });
        }

        [Fact]
        public void AFileInUseIsKeptAsTheNewestVersion()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                string stored = BackupTests.WaitFor(plan, a, "a.txt");
                IMessageSinkController msc = RestoreTests.Plan(plan);
                // Pausing the plan keeps the engine from storing the change on its own, so the
                // only new version is the one PutOutlookInstance writes.
                msc.Pause(-1, false);
                BackupTests.Change(a, "in use", 1);

                // Builds the file store on the plan folder, with the name "Plan" and the plan id
                // as a string.
                IFileStore2 store = new FSFileStore2(plan, "Plan", msc.GetMessageSinkId().ToString());
                store.PutOutlookInstance(new StoreFileInstance(a, string.Empty, false), a, false, false, true);
                // The in-use content becomes the newest version, and the earlier content is kept
                // as .1.
                Assert.Equal("in use", File.ReadAllText(stored));
                Assert.Equal("a.txt", File.ReadAllText(stored + ".1"));
            });
        }

        [Fact]
        public void APlanRemovedThroughTheFacadeLeavesNoSettingsRulesOrManifest()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                BackupTests.WaitFor(plan, Path.Combine(src, "a.txt"), "a.txt");
                IMessageSinkController msc = RestoreTests.Plan(plan);
                Guid id = msc.GetMessageSinkId();
                // Each plan has a folder under InstanceDir named by its id.
                string folder = Path.Combine(ConfigManager.Instance.InstanceDir, id.ToString());
                // The test waits for the manifest so that the removal has a database file to
                // delete.
                WaitUntil(() => File.Exists(Path.Combine(folder, "manifest.db3")));

                GartelixClientFacade facade = new GartelixClientFacade();
                facade.RemoveJob(id);
                Assert.False(Directory.Exists(folder));
                Assert.False(File.Exists(msc.PathToSettings()));
                Assert.Null(facade.GetEngineController().GetMessageSinkControllerById(id));
                // No rule may remain for the plan's id once the job is removed.
                Assert.Empty(ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules, id.ToString(), true).ProcessingRule);
            });
        }
    }
}
