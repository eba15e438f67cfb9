/*
 * Integration tests that build a backup plan the way the main window does, let the engine copy a
 * temporary source folder, and then poll the plan's folder for the stored copies. WithPlan owns
 * the whole lifetime of a plan. It points the process's current directory at a fresh root, starts
 * the service, creates and registers the plan, runs the test's check, and in its finally block
 * removes the plan, the root and the source. NewSource writes each file with its own relative path
 * as its text, so WaitFor can expect that text. WaitFor retries reads for about 20 seconds. Each
 * test makes a change and then waits for its copy, so the steps run in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client;
using Gartelix.Client.BackupLite.SwanCustomForms;
using Gartelix.Client.UI;
using Gartelix.Client.UI.ErrorHandlerForms;
using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class BackupTests
    {
        /// <summary>
        /// Creates a plan as the main window does (CreateBackupController.CreateBackup, then the
        /// facade's AddJob) on a drive that is a new temp folder, backing up src's *.txt files less
        /// its folder "excluded", keeping the given number of older versions; runs the check with the
        /// plan's folder, then removes the plan.
        /// </summary>
        internal static void WithPlan(string src, int revisions, Action<string> check)
        {
            // The drive is the folder "Drive" of a new temp folder: a relative path names no mount.
            string cwd = Environment.CurrentDirectory;
            // The "N" format gives 32 hex digits without dashes, so each run gets its own
            // destination root.
            string root = Path.Combine(Path.GetTempPath(), "GartelixDest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // The current directory is process-wide state, so it must change before MDriveInfo
            // resolves "Drive". It is restored in the finally block before the root is deleted.
            Environment.CurrentDirectory = root;
            MDriveInfo drive = new MDriveInfo("Drive");
            BMUService service = new BMUService("GartelixBackupService");
            // The id stays null until the plan is registered, and the finally block removes engine
            // state only when it is set.
            string id = null;
            try
            {
                // The service started here is matched by Dispose in the finally block, which runs
                // after the plan has been removed from the engine.
                service.DoOnStart();
                CreateBackupController controller = new CreateBackupController();
                ProcessingRules rules = new ProcessingRules();
                // The include rule covers src with the *.txt filter and an empty exclusion list,
                // so b.jpg in the filter test is never copied.
                ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, "BackupLite", "Text", "Include",
                    Guid.Empty, new PathSpec(src, true, "Text", new[] { "*.txt" }, new string[0]));
                // The exclude rule names src/excluded, so excluded/c.txt is skipped even though it
                // matches *.txt.
                ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, "BackupLite", "Skip", "Exclude",
                    Guid.Empty, new PathSpec(Path.Combine(src, "excluded"), true, "Skip"));
                controller.CurrentProcessingRules = rules;
                controller.Revisions = revisions;
                // CreateBackup fills these four tables by reference, and nothing here reads them
                // afterwards.
                Hashtable a = null, b = null, c = null, d = null;
                CreateBackupResponse response = controller.CreateBackup(new DestinationItem(new DriveItem(drive, "Test", "Test"),
                    "Plan", string.Empty, false), "Back Up", ref a, ref b, ref c, ref d);
                // This is checked before AddJob, so a failed creation registers no job and leaves
                // id null for the cleanup.
                Assert.Equal(CreateBackupController.SaveBackupResponse.Success, response.SaveBackupResponse);
                new GartelixClientFacade().AddJob(response.RuleConfig, response.ProcessingRules);
                id = (string)response.RuleConfig["provider_instance_id"];

                // For user u, the plan folder is root/Drive/u_Back Up/Plan: "Back Up" comes from
                // the CreateBackup argument and "Plan" from the DestinationItem.
                check(Path.Combine(root, "Drive", Environment.UserName + "_Back Up", "Plan"));
            }
            finally
            {
                if (id != null)
                {
                    // Cleanup runs in this order: drop the plan from the engine, remove its rules,
                    // save the rules file without them, then delete the plan's instance settings
                    // file.
                    ProxyEngineControllerFactory.Instance.GetEngineController(ConfigurationUrl()).DeleteMessageSink(new Guid(id));
                    ProcessingRulesManager.Instance.DeleteRulesByInstanceId(id);
                    ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));
                    File.Delete(ConfigManager.Instance.PathToInstanceSettings(new Guid(id).ToString()));
                }
                service.Dispose();
                // CreateBackup also made the plan's folder under its name with backslashes, which
                // only the C library reaches as it is.
                rmdir(Path.Combine(root, @"Drive\" + Environment.UserName + @"_Back Up\Plan"));
                Environment.CurrentDirectory = cwd;
                Directory.Delete(root, true);
                // WithPlan deletes src as well, so callers pass in a folder from NewSource and do
                // not remove it themselves.
                Directory.Delete(src, true);
            }
        }

        /// <summary>
        /// This is the POSIX rmdir: it removes only an empty directory and returns 0 on success and
        /// -1 on failure. The result is not checked.
        /// </summary>
        [DllImport("libc")]
        private static extern int rmdir(string path);

        internal static string ConfigurationUrl()
        {
            // Reads the service URL from app settings and replaces every "{user}" with the current
            // user name. It is the same URL EngineServiceTests builds inline.
            return System.Configuration.ConfigurationManager.AppSettings["Gartelix Service Url"].Replace("{user}", Environment.UserName);
        }

        internal static string NewSource(params string[] files)
        {
            // With no files the folder is not created, which is why the out-of-space test creates
            // it itself.
            string src = Path.Combine(Path.GetTempPath(), "GartelixSrc" + Guid.NewGuid().ToString("N"));
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(src, file)));
                // The file's text is its relative path, e.g. "sub/b.txt" on Linux, which is what
                // the tests pass to WaitFor.
                File.WriteAllText(Path.Combine(src, file), file);
            }
            return src;
        }

        /// <summary>
        /// The stored copy of a source file, once it holds the text (waits for the engine's scans).
        /// </summary>
        internal static string WaitFor(string plan, string file, string text)
        {
            // A plain concatenation, not Path.Combine: the full path starts with "/", and
            // Path.Combine would drop plan. Example: plan "/tmp/D/Drive/u_Back Up/Plan" and file
            // "/tmp/S/a.txt" give "/tmp/D/Drive/u_Back Up/Plan/tmp/S/a.txt".
            string stored = plan + Path.GetFullPath(file);
            // The engine may still be writing the copy: a read it shares no access with is tried again.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A copy that does not exist yet throws FileNotFoundException or
                    // DirectoryNotFoundException. Both derive from IOException, so they are
                    // retried too. 100 tries at 200 ms is about 20 seconds.
                    if (File.ReadAllText(stored) == text)
                    {
                        break;
                    }
                }
                catch (IOException)
                {
                }
                Thread.Sleep(200);
            }
            // The final read is outside the loop, so a timeout fails with the actual contents, or
            // with the read's exception.
            Assert.Equal(text, File.ReadAllText(stored));
            return stored;
        }

        internal static void Change(string file, string text, int minutes)
        {
            File.WriteAllText(file, text);
            // Moving the write time ahead by a given number of minutes gives successive calls (1,
            // 2, 3) distinct, increasing times.
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(minutes));
        }

        [Fact]
        public void StartBackupCopiesThePlansFilesAndAChangedFileAgain()
        {
            string src = NewSource("a.txt", Path.Combine("sub", "b.txt"));
            WithPlan(src, 1, plan =>
            {
                WaitFor(plan, Path.Combine(src, "a.txt"), "a.txt");
                WaitFor(plan, Path.Combine(src, "sub", "b.txt"), Path.Combine("sub", "b.txt"));
                Assert.True(File.Exists(Path.Combine(plan, "ProcessingRules.xml")));

                // The new text is shorter than the old one and its time is a minute ahead, so the
                // stored copy is expected to be replaced.
                Change(Path.Combine(src, "a.txt"), "changed", 1);
                WaitFor(plan, Path.Combine(src, "a.txt"), "changed");
            });
        }

        [Fact]
        public void OnlyFilteredFilesOutsideExclusionsAreKeptWithTheirVersionsUpToTheLimit()
        {
            string src = NewSource("a.txt", "b.jpg", Path.Combine("excluded", "c.txt"), "d.txt");
            WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                string stored = WaitFor(plan, a, "a.txt");
                WaitFor(plan, Path.Combine(src, "d.txt"), "d.txt");
                // Trace: after v1, v2 and v3 are written with times +1, +2 and +3 minutes, the
                // stored file holds v3, the ".1" file holds v2, and v1 is no longer kept.
                for (int i = 1; i <= 3; i++)
                {
                    Change(a, "v" + i, i);
                    WaitFor(plan, a, "v" + i);
                }

                // One older version besides the newest (the user's 1 revision, stored as 2).
                Assert.Equal("v2", File.ReadAllText(stored + ".1"));
                Assert.False(File.Exists(stored + ".2"));
                // Neither file is checked until several later copies have finished, so the engine
                // has already scanned the source.
                Assert.False(File.Exists(plan + Path.GetFullPath(Path.Combine(src, "b.jpg"))));
                Assert.False(File.Exists(plan + Path.GetFullPath(Path.Combine(src, "excluded", "c.txt"))));
            });
        }

        [Fact]
        public void APlanKeepsEverySettingWhileTheMainWindowReadsItAsTheEngineCopies()
        {
            // 40 files keep the engine copying long enough for the reads below to overlap its
            // writes.
            string[] names = new string[40];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "f" + i + ".txt";
            }
            WithPlan(NewSource(names), 1, plan =>
            {
                IMessageSinkController msc = RestoreTests.Plan(plan);
                string id = msc.GetMessageSinkId().ToString();
                // The main window reads the plan's settings each second while the engine notes the
                // time of each file it copies.
                DateTime end = DateTime.Now.AddSeconds(20);
                // A busy loop with no sleep. It ends when all 40 files are counted or after 20
                // seconds, maximising contention on the settings file.
                while (msc.GetBackedUpCount() < names.Length && DateTime.Now < end)
                {
                    InstanceManager.Instance.GetSettingStr(id, "Instance", "LastUpdateTime", null);
                }

                // The file is re-read directly from disk to show that the concurrent reads and
                // writes left the name and ID intact.
                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty, msc.PathToSettings());
                Assert.Equal("Plan", settings.GetSettingStr("ProviderSettings", "usermachine", null));
                Assert.Equal(msc.GetMessageSinkId(), new Guid(settings.GetSettingStr("Instance", "ID", null)));
            });
        }

        [Fact]
        public void APlanCopyingAFileIsCopyingForTheMainWindowAndBackingUpForTheShell()
        {
            string src = NewSource("a.txt");
            WithPlan(src, 1, plan =>
            {
                WaitFor(plan, Path.Combine(src, "a.txt"), "a.txt");
                IMessageSinkController msc = RestoreTests.Plan(plan);
                List<StatusCode> statuses = new List<StatusCode>();
                msc.OnStatusChanged += (sender, args) => statuses.Add(args.Status);
                // b.txt is created only after the handler is attached, so the status changes for
                // its copy are captured.
                File.WriteAllText(Path.Combine(src, "b.txt"), "b.txt");
                WaitFor(plan, Path.Combine(src, "b.txt"), "b.txt");

                // BackupLiteMonitorShell tests the backing_up bit, SwanForm.UpdateView switches on Copying.
                StatusCode running = statuses.Find(s => (StatusCode.backing_up & s) == StatusCode.backing_up);
                Assert.Equal(StatusCode.Copying, running & StatusCode.StatusField);
            });
        }

        [Fact]
        public void AFileThatCannotBeCopiedIsListedInThePlansErrorLog()
        {
            string src = NewSource("a.txt");
            WithPlan(src, 1, plan =>
            {
                string stored = WaitFor(plan, Path.Combine(src, "a.txt"), "a.txt");
                // A file in the place of the stored copy's folder: the next copy of a.txt fails.
                Directory.Delete(Path.GetDirectoryName(stored), true);
                // An empty file takes the deleted folder's name, so the engine cannot recreate the
                // folder for the copy.
                File.WriteAllText(Path.GetDirectoryName(stored), string.Empty);
                IMessageSinkController msc = RestoreTests.Plan(plan);
                // Polls for up to about 10 seconds until the plan reports an error.
                for (int i = 0; i < 100 && msc.GetFileErrorCount() == 0; i++)
                {
                    Thread.Sleep(100);
                }

                using (ErrorLogDlg dlg = new ErrorLogDlg(msc, true))
                {
                    dlg.Show();
                    ListView list = (ListView)dlg.Controls.Find("mListView", true)[0];
                    // Column 4 of the first row holds the full source path of the failed file.
                    Assert.Equal(Path.Combine(src, "a.txt"), list.Items[0].SubItems[4].Text);
                }
            });
        }

        [Fact]
        public void AnIdlePlanWithAFailedFileShowsTheCountOfItsBackedUpFiles()
        {
            // Only sub/a.txt is broken, so b.txt remains the one backed-up file.
            string src = NewSource("b.txt", Path.Combine("sub", "a.txt"));
            WithPlan(src, 1, plan =>
            {
                string stored = WaitFor(plan, Path.Combine(src, "sub", "a.txt"), Path.Combine("sub", "a.txt"));
                Directory.Delete(Path.GetDirectoryName(stored), true);
                File.WriteAllText(Path.GetDirectoryName(stored), string.Empty);
                IMessageSinkController msc = RestoreTests.Plan(plan);
                // Waits until the plan both has an error and has returned to Idle, for up to about
                // 10 seconds.
                for (int i = 0; i < 100 && (msc.GetFileErrorCount() == 0 || (msc.GetStatus() & StatusCode.StatusField) != StatusCode.Idle); i++)
                {
                    Thread.Sleep(100);
                }

                // An idle plan with errors is drawn as pending (SwanForm.UpdateView); b.txt is backed up.
                using (SwanForm form = MainWindowRestoreTests.MainWindow())
                {
                    // The private field is set by reflection so that UpdateView reads this plan's
                    // controller.
                    typeof(SwanForm).GetField("mMSC", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, msc);
                    form.UpdateView();
                    // "\n1 " expects the count of 1 at the start of a new line in the label.
                    Assert.Contains("\n1 ", form.Controls.Find("mBackedUpLabel", true)[0].Text);
                }
            });
        }

        [Fact]
        public void AnExpiredUnregisteredCopyCopiesNothingAndKeepsTheFilePendingUntilTheTrialRunsAgain()
        {
            ConfigManager cm = ConfigManager.Instance;
            // The original value is saved so the finally block can restore it whatever the test
            // does.
            string saved = cm.GetSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", string.Empty);
            string src = NewSource("a.txt");
            // A first run 60 days ago is what the test expects to count as an expired trial.
            cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", DateTime.Now.AddDays(-60).ToString("o"));
            try
            {
                WithPlan(src, 1, plan =>
                {
                    IMessageSinkController msc = RestoreTests.Plan(plan);
                    for (int i = 0; i < 100 && msc.GetPendingQueueStats().count == 0; i++)
                    {
                        Thread.Sleep(100);
                    }
                    // The extra second gives the engine time to act, showing that the file stays
                    // pending rather than being copied late.
                    Thread.Sleep(1000);
                    Assert.Equal(1, msc.GetPendingQueueStats().count);
                    Assert.False(File.Exists(plan + Path.GetFullPath(Path.Combine(src, "a.txt"))));

                    // Resetting the first run to now lets the pending file be copied without a new
                    // change.
                    cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", DateTime.Now.ToString("o"));
                    WaitFor(plan, Path.Combine(src, "a.txt"), "a.txt");
                });
            }
            finally
            {
                cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", saved);
            }
        }

        [Fact]
        public void ADestinationOutOfSpaceStopsThePlanUntilItHasRoomAgain()
        {
            string src = NewSource();
            Directory.CreateDirectory(src);
            WithPlan(src, 1, plan =>
            {
                IMessageSinkController msc = RestoreTests.Plan(plan);
                HUD hud = ((ProxyMessageSinkController)msc).HUD;
                // 512 KiB of text against a 256 KiB filesystem. The image sits next to src with an
                // ".img" suffix.
                string big = Path.Combine(src, "big.txt"), text = new string('x', 512 * 1024), image = src + ".img";
                int tries = 0;
                // Counts only processing starts for big.txt, so a retry would show up as more than
                // one.
                msc.OnProcessingBegin += (sender, e) => tries += e.File == big ? 1 : 0;
                // A 256 KB drive in the place of the plan's drive: the file of 512 KB does not fit.
                string drive = Path.GetDirectoryName(Path.GetDirectoryName(plan));
                // These steps write 256 KiB of zeros, format the image as ext2 (-F forces it on a
                // regular file), and loop-mount it over the drive folder. The mount hides the
                // folder's contents, so the plan folder is created again on the new filesystem.
                MediaMount.Run("dd", "if=/dev/zero of=" + image + " bs=1K count=256");
                MediaMount.Run("mkfs.ext2", "-F -q " + image);
                Assert.Equal(0, MediaMount.Run("mount", "-o loop " + image + " " + drive));
                try
                {
                    Directory.CreateDirectory(plan);
                    File.WriteAllText(big, text);
                    for (int i = 0; i < 100 && hud.GetUserInterventionTaskCount() == 0; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.IsType<OutOfDestinationSpaceUserInterventionTask>(hud.GetUserInterventionTasks()[0]);
                    // Six seconds with still only one attempt shows the plan stays stopped rather
                    // than retrying.
                    Thread.Sleep(6000);
                    Assert.Equal(1, tries);
                    Assert.Equal(1, msc.GetPendingQueueStats().count);
                    Assert.Empty(Directory.GetFiles(plan, "big.txt*", SearchOption.AllDirectories));
                }
                finally
                {
                    // A lazy unmount (-l) detaches even while busy and uncovers the original drive
                    // folder, where the copy can then be written.
                    MediaMount.Run("umount", "-l " + drive);
                    File.Delete(image);
                }
                WaitFor(plan, big, text);
                // After the copy succeeds, the out-of-space task is expected to be cleared.
                Assert.Equal(0, hud.GetUserInterventionTaskCount());
            });
        }
    }
}
