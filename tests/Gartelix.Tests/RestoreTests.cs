/*
 * Exercises restoring files from a plan's destination folder. Each test builds a source folder and
 * a plan through the BackupTests helpers and waits until the files are stored. It then drives
 * RestoreLogic.StartRestore and checks the restored text on disk. Plan finds a plan's controller
 * among the engine's message sinks by comparing each provider's "dest" setting with the plan path,
 * and Provider casts that controller's provider for the restore calls. Restore wraps StartRestore
 * with a throwaway owner control and asserts that the results report no errors and no
 * cancellation. The secure-plan tests rewrite the plan's settings and ask the engine to reload the
 * plan before restoring, so that order matters.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client.UI.Reactivate;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Microsoft.Samples.DPAPI;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class RestoreTests
    {
        /// <summary>
        /// The provider of the plan BackupTests.WithPlan made in the folder plan, as the restore
        /// screen takes it from the plan's controller.
        /// </summary>
        private static IBackupProvider Provider(string plan)
        {
            return (IBackupProvider)Plan(plan).GetProvider();
        }

        internal static IMessageSinkController Plan(string plan)
        {
            // Each call asks the factory for the engine controller at BackupTests' configuration
            // URL and searches the plans it currently lists.
            IEngineController engine = ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl());
            // Backslashes in the stored "dest" become the platform separator before GetFullPath,
            // and the result is compared with == to plan. A sink only matches when plan is given
            // as a full path in that form. Array.Find returns null when nothing matches, so
            // Provider would then fail on GetProvider.
            return Array.Find(engine.EnumMessageSinkControllers(), m => Path.GetFullPath(Convert.ToString(
                ((IBackupProvider)m.GetProvider()).GetConfig()["dest"]).Replace('\\', Path.DirectorySeparatorChar)) == plan);
        }

        /// <summary>
        /// Runs the restore as RestoreScreenCtrl.StartRestore does: to the original places when
        /// folder is "", else under folder.
        /// </summary>
        private static Hashtable Restore(IBackupProvider provider, string folder, RestoreItem[] items)
        {
            using (UserControl owner = new UserControl())
            {
                // The original-places flag is true exactly when folder is empty. The provider goes
                // in the provider slot and the file-store slot is null. The fourth test instead
                // passes a null provider and a store.
                RestoreInfo info = RestoreLogic.StartRestore(new RestoreInfo(owner, new Hashtable(), string.Empty, folder,
                    folder.Length == 0, items, RuleTask.RESTORE_UNINSTALLED, provider, null));
                // The count on the info must equal the "restore_count" entry. Both are compared as
                // boxed objects, so they must also have the same type.
                Assert.Equal(info.RestoreCount, info.RestoreResults["restore_count"]);
                // Any error recorded during the run fails here. The cast assumes "restore_errors"
                // holds an ArrayList.
                Assert.Empty((ArrayList)info.RestoreResults["restore_errors"]);
                Assert.False((bool)info.RestoreResults["user_cancelled"]);
                return info.RestoreResults;
            }
        }

        [Fact]
        public void RestoreAllBringsADeletedFileBackToItsPlaceAndToAnotherFolder()
        {
            // One file sits in a subfolder, so the restore must recreate the nested path.
            string src = BackupTests.NewSource("a.txt", Path.Combine("sub", "b.txt"));
            string other = Path.Combine(Path.GetTempPath(), "GartelixRestore" + Guid.NewGuid().ToString("N"));
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                // Both stored copies must exist before a is deleted; deleting earlier could leave
                // nothing to restore.
                BackupTests.WaitFor(plan, a, "a.txt");
                BackupTests.WaitFor(plan, Path.Combine(src, "sub", "b.txt"), Path.Combine("sub", "b.txt"));
                File.Delete(a);
                IBackupProvider provider = Provider(plan);

                // With no item list the whole plan is restored. A restore_count of 2 shows that
                // b.txt is counted even though it was never deleted.
                Hashtable result = Restore(provider, string.Empty, null);
                Assert.Equal("a.txt", File.ReadAllText(a));
                Assert.Equal(2, result["restore_count"]);
                Assert.Equal(string.Empty, result["restore_folder"]);

                result = Restore(provider, other, null);
                // Under a chosen folder, the file's full original path is appended to it. For
                // example, other "/tmp/GartelixRestoreX" plus "/src/a.txt" gives
                // "/tmp/GartelixRestoreX/src/a.txt". Plain concatenation relies on full paths
                // starting with a separator, as Unix paths do.
                Assert.Equal("a.txt", File.ReadAllText(other + Path.GetFullPath(a)));
                Assert.Equal(Path.Combine("sub", "b.txt"), File.ReadAllText(other + Path.GetFullPath(Path.Combine(src, "sub", "b.txt"))));
                Assert.Equal(other, result["restore_folder"]);
            });
            Directory.Delete(other, true);
        }

        [Fact]
        public void AChosenOlderVersionComesBackAndTwoVersionsOfAFileBothKeepTheirText()
        {
            string src = BackupTests.NewSource("a.txt");
            string other = Path.Combine(Path.GetTempPath(), "GartelixRestore" + Guid.NewGuid().ToString("N"));
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                BackupTests.WaitFor(plan, a, "a.txt");
                // Writing "v1" and waiting for it to be stored gives the plan a second version of
                // a.
                BackupTests.Change(a, "v1", 1);
                BackupTests.WaitFor(plan, a, "v1");
                IBackupProvider provider = Provider(plan);

                // As the file list shows them: the newest first, the older one deleted with its source.
                File.Delete(a);
                // Listed after the delete: index 0 is the newest ("v1") and index 1 the first
                // version, and the assertions pin that order.
                FileInstance[] versions = provider.EnumerateInstances(a);
                Assert.Equal(2, versions.Length);
                Assert.True(versions[1].Deleted);
                // GetLatestInstance reports instance id 0, and EnumerateFiles still lists a.txt
                // after its source is gone, so a deleted file stays restorable.
                Assert.Equal(0, provider.GetLatestInstance(a).InstanceID);
                Assert.Equal(new[] { "a.txt" }, provider.EnumerateFiles(src));

                // Both versions go to one folder. The newest keeps the name a.txt and the older
                // gets ".1" before its extension, so a.txt becomes a.1.txt and neither overwrites
                // the other.
                Restore(provider, other, new[] { new RestoreItem(provider, a, versions[0]), new RestoreItem(provider, a, versions[1]) });
                string restored = other + Path.GetFullPath(a);
                Assert.Equal("v1", File.ReadAllText(restored));
                Assert.Equal("a.txt", File.ReadAllText(Path.ChangeExtension(restored, ".1.txt")));

                // Restoring only the older instance to the original place brings back the first
                // text, "a.txt", rather than "v1".
                Restore(provider, string.Empty, new[] { new RestoreItem(provider, a, versions[1]) });
                Assert.Equal("a.txt", File.ReadAllText(a));
            });
            Directory.Delete(other, true);
        }

        [Fact]
        public void AFileOfASecurePlanComesBackDecryptedWithThePlansPassword()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                // WaitFor returns the path of the stored copy in the plan folder, which is
                // overwritten below.
                string stored = BackupTests.WaitFor(plan, a, "a.txt");
                IMessageSinkController msc = Plan(plan);
                // The plan's own settings file is found by its message sink id.
                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty,
                    ConfigManager.Instance.PathToInstanceSettings(msc.GetMessageSinkId().ToString()));
                settings.SaveSettingStr("ProviderSettings", "secure", bool.TrueString);
                // The password is saved through DataProtection rather than as plain text, so the
                // restore must recover "secret" from it to decrypt.
                settings.SaveSettingStr("ProviderSettings", "encryption_password", DataProtection.ProtectData("secret", "password", 0));
                // As the program does after changing a plan's settings, the engine reloads the plan.
                ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl()).ConfigMessageSink(msc.GetMessageSinkId());
                // The stored copy as a secure plan keeps it: encrypted, with the source's write time.
                DateTime written = File.GetLastWriteTimeUtc(stored);
                // Encrypting to a side file and copying it over stored replaces the plain copy
                // that was made before the plan turned secure.
                FileUtilities.Encrypt(a, stored + ".enc", "secret");
                File.Copy(stored + ".enc", stored, true);
                File.Delete(stored + ".enc");
                // The timestamp read before the overwrite is put back, so the stored copy keeps
                // its time whatever the copy left on it.
                File.SetLastWriteTimeUtc(stored, written);
                File.Delete(a);

                // Restores every file of the plan to its original place.
                Restore((IBackupProvider)msc.GetProvider(), string.Empty, null);
                Assert.Equal("a.txt", File.ReadAllText(a));
            });
        }

        [Fact]
        public void ASecurePlanFoundOnADriveIsListedAsEncryptedAndComesBackDecryptedWithThePasswordTyped()
        {
            string src = BackupTests.NewSource("a.txt");
            string other = Path.Combine(Path.GetTempPath(), "GartelixRestore" + Guid.NewGuid().ToString("N"));
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                BackupTests.WaitFor(plan, a, "a.txt");
                IMessageSinkController msc = Plan(plan);
                string settingsFile = ConfigManager.Instance.PathToInstanceSettings(msc.GetMessageSinkId().ToString());
                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty, settingsFile);
                settings.SaveSettingStr("ProviderSettings", "secure", bool.TrueString);
                settings.SaveSettingStr("ProviderSettings", "encryption_password", DataProtection.ProtectData("secret", "password", 0));
                IEngineController engine = ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl());
                engine.ConfigMessageSink(msc.GetMessageSinkId());
                // A changed file is stored encrypted; the plan's folder then notes its password.
                BackupTests.Change(a, "v1", 1);
                // Polls up to 100 times at 200 ms (about 20 seconds) for the password file. On
                // timeout the loop simply ends and the later checks fail instead.
                for (int i = 0; i < 100 && !File.Exists(Path.Combine(plan, FSFileStore2.PasswordFile)); i++)
                {
                    Thread.Sleep(200);
                }
                // Removed as Remove Backup does: the computer keeps nothing of the plan.
                string id = msc.GetMessageSinkId().ToString().ToUpper();
                // Deleting the sink, its settings file and its rules leaves only the plan folder,
                // so reactivation and restore below must work from that folder alone.
                engine.DeleteMessageSink(msc.GetMessageSinkId());
                File.Delete(settingsFile);
                ProcessingRulesManager.Instance.DeleteRulesByInstanceId(id);

                using (ReactivateScreenCtrl screen = new ReactivateScreenCtrl(RuleTask.Reactivate))
                {
                    // DoGetInactiveBackups and mPlanInfo are private, so they are reached by
                    // reflection. If either name does not match, GetMethod or GetField returns
                    // null and the call throws.
                    screen.GetType().GetMethod("DoGetInactiveBackups", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { null, plan });
                    BackupPlanInfo info = (BackupPlanInfo)screen.GetType().GetField("mPlanInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                    // Single fails unless exactly one backup is found in the folder.
                    Assert.True(info.BackupInfoList.Single().IsEncrypted);
                }
                // The store is opened straight from the plan folder, using the name "Plan" and the
                // captured id.
                FSFileStore2 store = (FSFileStore2)RestoreLogic.GetFileStore(null, string.Empty, plan, "Plan", id);
                // A wrong password is refused and the right one accepted, checked against what the
                // folder noted.
                Assert.False(store.IsPasswordValid("wrong"));
                Assert.True(store.IsPasswordValid("secret"));
                // The config carries everything the restore needs without the deleted plan: id,
                // name, destination and the typed password.
                Hashtable config = new Hashtable();
                config["provider_instance_id"] = id;
                config["provider_instance_name"] = "Plan";
                config["dest"] = plan;
                config["Password"] = "secret";
                using (UserControl owner = new UserControl())
                {
                    // RESTORE_SELECT is used with no items, no provider and the store, and false
                    // for the original-places flag, so files go under other.
                    RestoreLogic.StartRestore(new RestoreInfo(owner, config, plan, other, false, null, RuleTask.RESTORE_SELECT, null, store));
                }
                // The restored text is "v1", the version stored encrypted after the plan became
                // secure.
                Assert.Equal("v1", File.ReadAllText(other + Path.GetFullPath(a)));
            });
            Directory.Delete(other, true);
        }
    }
}
