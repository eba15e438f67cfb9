/*
 * Checks the online destination's config panel (name validation, free space, password check) and a
 * full online plan against a local object store started by WithStore. The full test covers
 * encrypted upload, a new version when a file changes, pruning, restore of a deleted file and
 * removal. WithStore replaces the program's StoreUrl setting and user name for the run and puts
 * both back afterwards. WaitForObjects polls a plan's store folder until it holds a given number
 * of files.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client;
using Gartelix.Client.UI;
using Gartelix.Client.UI.ErrorHandlerForms;
using Gartelix.Server.Providers;
using Microsoft.Samples.DPAPI;
using OnlineStore;
using Tanagra.BMU;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class ProviderOnlineTests
    {
        [Fact]
        public void OnlinePlanNameIsCheckedByTheStoreOnlyForANewPlanAndItsSpaceNeverRunsOut()
        {
            using (BackupOnlineProviderConfigPanel panel = new BackupOnlineProviderConfigPanel())
            {
                // Rename, relink-verify and invalid tasks accept the name without asking the
                // store.
                Assert.True(panel.ValidateJobName("My plan", RuleTask.RENAME));
                Assert.True(panel.ValidateJobName("My plan", RuleTask.RELINK_VERIFY));
                Assert.True(panel.ValidateJobName("My plan", RuleTask.INVALID));
                // Without a store that answers, a new plan's name is refused.
                Assert.False(panel.ValidateJobName("My plan", RuleTask.CreateNew));

                // Even with a null argument, the panel reports Good status and UInt64.MaxValue
                // available.
                SpaceInfo space = panel.GetSpaceInformation(null);
                Assert.Equal(ProviderDestinationStatus.Good, space.Status);
                Assert.Equal(UInt64.MaxValue, space.Available);
            }
        }

        /// <summary>
        /// Starts the store stand-in in a new folder on a free port, points the program's StoreUrl
        /// at it and signs in as an account; runs the check with the account's folder in the store,
        /// then puts things back.
        /// </summary>
        private static void WithStore(Action<string> check)
        {
            string folder = Path.Combine(Path.GetTempPath(), "GartelixStore" + Guid.NewGuid().ToString("N"));
            // Port 0 lets the system pick a free port, which is read back and released so the
            // store can bind to it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The third argument is 1UL << 30, which is 1,073,741,824.
            ObjectStore store = new ObjectStore(folder, port, 1UL << 30);
            store.Start();
            // The current StoreUrl is kept so that the finally block can write it back.
            string url = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.OnlineBackupSettingsFile, "OnlineBackup", "StoreUrl", string.Empty);
            ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.OnlineBackupSettingsFile, "OnlineBackup", "StoreUrl", "http://127.0.0.1:" + port + "/");
            ConfigManager.Instance.UserName = "ann@example.com";
            try
            {
                // The account's folder is the store folder plus the user name set above.
                check(Path.Combine(folder, "ann@example.com"));
            }
            finally
            {
                ConfigManager.Instance.UserName = string.Empty;
                ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.OnlineBackupSettingsFile, "OnlineBackup", "StoreUrl", url);
                store.Stop();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The stored versions in a plan's folder of the store, once there are count of them.
        /// </summary>
        private static string[] WaitForObjects(string plan, int count)
        {
            string[] objects = new string[0];
            for (int i = 0; i < 100 && objects.Length != count; i++)
            {
                Thread.Sleep(200);
                objects = Directory.Exists(plan) ? Directory.GetFiles(plan, "*;*", SearchOption.AllDirectories) : objects;
            }
            Assert.Equal(count, objects.Length);
            return objects;
        }

        [Fact]
        public void OnlinePlanKeepsItsFilesEncryptedInTheStoreWithANewVersionOfAChangedOnePrunesTheOlderAndRestoresADeletedOne()
        {
            string src = BackupTests.NewSource("a.txt", "b.txt", Path.Combine("sub", "c.txt"));
            // The service is started inside WithStore so that it runs while the store URL points
            // at the local store.
            BMUService service = new BMUService("GartelixBackupService");
            try
            {
                WithStore(account =>
                {
                    service.DoOnStart();
                    CreateBackupController controller = new CreateBackupController();
                    ProcessingRules rules = new ProcessingRules();
                    ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, "BackupLite", "Text", "Include",
                        Guid.Empty, new PathSpec(src, true, "Text", new[] { "*.txt" }, new string[0]));
                    controller.CurrentProcessingRules = rules;
                    controller.Encrypt = true;
                    controller.Password = "secret";
                    // The password is also kept in DPAPI-protected form, with "password" as the
                    // entropy string.
                    controller.EncryptedPassword = DataProtection.ProtectData("secret", "password", 0);
                    // The four by-reference tables start as null.
                    Hashtable a = null, b = null, c = null, d = null;
                    CreateBackupResponse response = controller.CreateBackup(new DestinationItem(
                        new DriveItem(new MDriveInfo("On"), "Online", "Online"), "Plan", string.Empty, false), "Back Up", ref a, ref b, ref c, ref d);
                    GartelixClientFacade facade = new GartelixClientFacade();
                    facade.AddJob(response.RuleConfig, response.ProcessingRules);
                    Guid id = new Guid((string)response.RuleConfig["provider_instance_id"]);

                    string plan = Path.Combine(account, "Plan");
                    // Three uploads are expected: a.txt, b.txt and sub/c.txt. The a.txt copy must
                    // not hold the plain text, which shows it is encrypted.
                    string stored = Array.Find(WaitForObjects(plan, 3), o => o.Contains("a.txt;"));
                    Assert.NotEqual("a.txt", File.ReadAllText(stored));
                    BackupTests.Change(Path.Combine(src, "a.txt"), "changed", 1);
                    // Changing a.txt adds a fourth object, a new version.
                    WaitForObjects(plan, 4);

                    // Remove Old Versions lists both versions of a.txt and removes the checked older one.
                    IMessageSinkController msc = ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl()).GetMessageSinkControllerById(id);
                    using (PruneBackupsForm form = new PruneBackupsForm(msc))
                    {
                        form.Show();
                        ListView list = (ListView)form.Controls.Find("mBackupItemsListView", true)[0];
                        Assert.Equal(4, list.Items.Count);
                        // Row text has two leading spaces; Single fails unless exactly one row is
                        // "  a.txt".
                        list.Items.Cast<ListViewItem>().Single(i => i.Text == "  a.txt").Checked = true;
                        ((BackupProviderBase)msc.GetProvider()).RemoveInstances(form.SelectedInstances);
                    }
                    // The first stored copy of a.txt is deleted, bringing the count back to three.
                    Assert.False(File.Exists(stored));
                    WaitForObjects(plan, 3);

                    File.Delete(Path.Combine(src, "b.txt"));
                    IBackupProvider provider = (IBackupProvider)msc.GetProvider();
                    using (UserControl owner = new UserControl())
                    {
                        // Starts a restore of an uninstalled plan through the provider. The owner
                        // control is disposed once the call returns.
                        RestoreLogic.StartRestore(new RestoreInfo(owner, new Hashtable(), string.Empty, string.Empty, true, null,
                            RuleTask.RESTORE_UNINSTALLED, provider, null));
                    }
                    Assert.Equal("b.txt", File.ReadAllText(Path.Combine(src, "b.txt")));
                    // a.txt keeps "changed", the only version left after the prune.
                    Assert.Equal("changed", File.ReadAllText(Path.Combine(src, "a.txt")));

                    facade.RemoveJob(id);
                    // Removing the job deletes the plan's folder in the store.
                    Assert.False(Directory.Exists(plan));
                });
            }
            finally
            {
                // Runs even if the store part fails: the service is disposed and the source folder
                // deleted.
                service.Dispose();
                Directory.Delete(src, true);
            }
        }

        [Fact]
        public void AWrongPasswordOfAnOnlinePlanIsRefused()
        {
            WithStore(account =>
            {
                string file = Path.GetTempFileName();
                XMLSettings.Settings settings = new XMLSettings.Settings(string.Empty, file);
                // A secure plan with its password in protected form, as the panel reads it from
                // the settings.
                settings.SaveSettingStr("ProviderSettings", "secure", bool.TrueString);
                settings.SaveSettingStr("ProviderSettings", "encryption_password", DataProtection.ProtectData("secret", "password", 0));
                using (BackupOnlineProviderConfigPanel panel = new BackupOnlineProviderConfigPanel())
                {
                    panel.SetJobName("Plan");
                    // With the store answering, committing a new plan named "Plan" succeeds,
                    // unlike the CreateNew name check in the first test.
                    Assert.True(panel.CommitConfiguration(settings, RuleTask.CreateNew));
                    Assert.False(panel.IsPasswordValid("wrong"));
                    Assert.True(panel.IsPasswordValid("secret"));
                }
                File.Delete(file);
            });
        }
    }
}
