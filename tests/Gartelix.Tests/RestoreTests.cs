using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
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
            IEngineController engine = ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl());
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
                RestoreInfo info = RestoreLogic.StartRestore(new RestoreInfo(owner, new Hashtable(), string.Empty, folder,
                    folder.Length == 0, items, RuleTask.RESTORE_UNINSTALLED, provider, null));
                Assert.Equal(info.RestoreCount, info.RestoreResults["restore_count"]);
                Assert.Empty((ArrayList)info.RestoreResults["restore_errors"]);
                Assert.False((bool)info.RestoreResults["user_cancelled"]);
                return info.RestoreResults;
            }
        }

        [Fact]
        public void RestoreAllBringsADeletedFileBackToItsPlaceAndToAnotherFolder()
        {
            string src = BackupTests.NewSource("a.txt", Path.Combine("sub", "b.txt"));
            string other = Path.Combine(Path.GetTempPath(), "GartelixRestore" + Guid.NewGuid().ToString("N"));
            BackupTests.WithPlan(src, 1, plan =>
            {
                string a = Path.Combine(src, "a.txt");
                BackupTests.WaitFor(plan, a, "a.txt");
                BackupTests.WaitFor(plan, Path.Combine(src, "sub", "b.txt"), Path.Combine("sub", "b.txt"));
                File.Delete(a);
                IBackupProvider provider = Provider(plan);

                Hashtable result = Restore(provider, string.Empty, null);
                Assert.Equal("a.txt", File.ReadAllText(a));
                Assert.Equal(2, result["restore_count"]);
                Assert.Equal(string.Empty, result["restore_folder"]);

                result = Restore(provider, other, null);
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
                BackupTests.Change(a, "v1", 1);
                BackupTests.WaitFor(plan, a, "v1");
                IBackupProvider provider = Provider(plan);

                // As the file list shows them: the newest first, the older one deleted with its source.
                File.Delete(a);
                FileInstance[] versions = provider.EnumerateInstances(a);
                Assert.Equal(2, versions.Length);
                Assert.True(versions[1].Deleted);
                Assert.Equal(0, provider.GetLatestInstance(a).InstanceID);
                Assert.Equal(new[] { "a.txt" }, provider.EnumerateFiles(src));

                Restore(provider, other, new[] { new RestoreItem(provider, a, versions[0]), new RestoreItem(provider, a, versions[1]) });
                string restored = other + Path.GetFullPath(a);
                Assert.Equal("v1", File.ReadAllText(restored));
                Assert.Equal("a.txt", File.ReadAllText(Path.ChangeExtension(restored, ".1.txt")));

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
                string stored = BackupTests.WaitFor(plan, a, "a.txt");
                IMessageSinkController msc = Plan(plan);
                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty,
                    ConfigManager.Instance.PathToInstanceSettings(msc.GetMessageSinkId().ToString()));
                settings.SaveSettingStr("ProviderSettings", "secure", bool.TrueString);
                settings.SaveSettingStr("ProviderSettings", "encryption_password", DataProtection.ProtectData("secret", "password", 0));
                // As the program does after changing a plan's settings, the engine reloads the plan.
                ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl()).ConfigMessageSink(msc.GetMessageSinkId());
                // The stored copy as a secure plan keeps it: encrypted, with the source's write time.
                DateTime written = File.GetLastWriteTimeUtc(stored);
                FileUtilities.Encrypt(a, stored + ".enc", "secret");
                File.Copy(stored + ".enc", stored, true);
                File.Delete(stored + ".enc");
                File.SetLastWriteTimeUtc(stored, written);
                File.Delete(a);

                Restore((IBackupProvider)msc.GetProvider(), string.Empty, null);
                Assert.Equal("a.txt", File.ReadAllText(a));
            });
        }
    }
}
