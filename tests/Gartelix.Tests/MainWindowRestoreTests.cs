/*
 * Drives the main window, the restore and reactivate screens, the destination picker and the
 * monitor shell's remove step, using public members and reflection. The tests check button text,
 * screen sizes, label text and visibility, and the rules the next start reads. A shared MediaMount
 * fixture supplies a root folder that serves as the connected drive and as the place searched for
 * inactive plans. Private handlers are reached through Call, which invokes a non-public instance
 * method by name.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Gartelix.Client;
using Gartelix.Client.BackupLite;
using Gartelix.Client.BackupLite.SwanCustomForms;
using Gartelix.Client.UI;
using Gartelix.Client.UI.Destinations;
using Gartelix.Client.UI.Reactivate;
using Gartelix.Client.UI.Restore;
using Gartelix.Client.UI.SwanUserControls;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    /// <summary>
    /// Remove, restore and reactivate as the main window reaches them.
    /// </summary>
    public class MainWindowRestoreTests : IClassFixture<MediaMount>
    {
        /// <summary>
        /// xUnit builds one MediaMount for the whole class and passes the same instance to each
        /// test's constructor.
        /// </summary>
        private readonly MediaMount mMount;

        public MainWindowRestoreTests(MediaMount mount)
        {
            mMount = mount;
        }

        /// <summary>
        /// The method is looked up by name only, so an overloaded name makes GetMethod throw, and a
        /// missing one leaves null for Invoke. Exceptions thrown inside the method come back
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Builds a main window with a null first argument and a drive manager that has no drives
        /// or external devices. The method is internal so that other test classes can build the
        /// same window.
        /// </summary>
        internal static SwanForm MainWindow()
        {
            return new SwanForm(null, new DriveItemManager(new ArrayList(), new ExternalDeviceProperties[0],
                new ExternalDeviceProperties[0], new ArrayList()), new ArrayList());
        }

        private static string ButtonText(SwanForm form)
        {
            // The button text belongs to a nested control, found by name at any depth.
            return ((SwanFormCrtl)form.Controls.Find("mSwanFormCrtl", true)[0]).ButtonText;
        }

        [Fact]
        public void AfterRemoveBackupTheMainButtonStartsABackupAgain()
        {
            using (SwanForm form = MainWindow())
            {
                // The removal resumes the engine, then resets the window.
                form.ShowPauseBackupsOption();
                // A fresh empty drive manager is passed in, just as the removal path would hand
                // one to the window.
                form.ResetForm(new DriveItemManager(new ArrayList(), new ExternalDeviceProperties[0], new ExternalDeviceProperties[0], new ArrayList()));
                Assert.Equal("Start Backup", ButtonText(form));
            }
        }

        [Fact]
        public void AReactivatedPlanShowsTheButtonOfARunningBackup()
        {
            using (SwanForm form = MainWindow())
            {
                string added = null;
                form.OnAddBackup += (config, rules, name) => added = name;
                // Invokes the private add-backup handler with an empty config, empty rules and the
                // name "Plan". The handler must raise OnAddBackup with that name and switch the
                // button to the pause state.
                Call(form, "SwanForm_AddBackup", new Hashtable(), new ProcessingRules(), "Plan");
                Assert.Equal("Plan", added);
                Assert.Equal("Pause Backup", ButtonText(form));
            }
        }

        [Fact]
        public void TheRestoreAndReactivateScreensFitInTheMainWindow()
        {
            using (SwanForm form = MainWindow())
            using (RestoreScreenCtrl restore = new RestoreScreenCtrl((IMessageSinkController)null, string.Empty))
            using (ReactivateScreenCtrl reactivate = new ReactivateScreenCtrl(RuleTask.Reactivate))
            {
                foreach (Control screen in new Control[] { restore, reactivate })
                {
                    // The screen's size is the failure message, so a failing run shows which
                    // screen is too large.
                    Assert.True(screen.Width <= form.ClientSize.Width && screen.Height <= form.ClientSize.Height, screen.Size.ToString());
                }
            }
        }

        [Fact]
        public void RemoveBackupLeavesThePlansFolderInactiveForTheNextStart()
        {
            string src = BackupTests.NewSource("a.txt");
            BackupTests.WithPlan(src, 1, plan =>
            {
                // The shell lets go of the engine through the facade when it closes (see FormsOpenTests).
                FieldInfo facade = typeof(ClientShell).GetField("mFacade", BindingFlags.NonPublic | BindingFlags.Instance);
                // The stub is set only when the shell singleton has no facade yet, so a facade
                // left by an earlier test is kept.
                if (facade.GetValue(BackupLiteShell.Instance) == null)
                    facade.SetValue(BackupLiteShell.Instance, new GartelixClientFacadeStub());
                using (BackupLiteMonitorShell shell = new BackupLiteMonitorShell(new string[0]))
                {
                    // The remove step works on these two fields. They are filled with this run's
                    // engine controller and the plan's controller before the step is called.
                    FieldInfo engine = typeof(MonitorShellBase).GetField("mEngineController", BindingFlags.NonPublic | BindingFlags.Instance);
                    engine.SetValue(shell, ProxyEngineControllerFactory.Instance.GetEngineController(BackupTests.ConfigurationUrl()));
                    typeof(MonitorShellBase).GetField("mMessageSinkController", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(shell, RestoreTests.Plan(plan));
                    Call(shell, "DoRemoveProviderInstance");
                }
                // The rules as the next start reads them.
                ProcessingRulesManager.PathToRules = ConfigManager.Instance.AppDataPath("BackupRules.xml");
                ProcessingRulesManager.Instance.LoadRules();
                BackupPlanInfo info = new BackupPlanInfo();
                // With a null first argument, the helper fills the four lists by reference;
                // BackupList must then hold the plan folder and nothing else.
                BackupPlansHelper.GetInactiveBackups(null, plan, ref info.BackupList, ref info.LastBackedUpList, ref info.DriveList, ref info.InstanceIDList);
                Assert.Equal(new object[] { plan }, info.BackupList.Values.Cast<object>());
            });
        }

        [Fact]
        public void RestoreWithNoPlanListsTheInactivePlansOfTheDrivesOrSaysThereAreNone()
        {
            // A folder holding a ProcessingRules.xml, placed under a user's backup folder on the
            // mount, is what the restore screen lists as an inactive plan.
            string folder = Path.Combine(mMount.Root, "GxUser_Back Up", "Old");
            Directory.CreateDirectory(folder);
            ProcessingRules rules = new ProcessingRules();
            ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, "BackupLite", "Text", "Include",
                Guid.NewGuid(), new PathSpec("/tmp", true, "Text"));
            rules.WriteXml(Path.Combine(folder, "ProcessingRules.xml"));
            try
            {
                // The first name has the inactive plan created above and the second has no folder
                // at all, so the loop checks both outcomes.
                foreach (string name in new[] { "GxUser_Back Up", "GxNobody_Back Up" })
                {
                    using (Form form = new Form())
                    using (RestoreScreenCtrl screen = new RestoreScreenCtrl((IMessageSinkController)null, name))
                    {
                        form.Controls.Add(screen);
                        // The screen is shown so that it loads and fills its panels before they
                        // are inspected.
                        form.Show();
                        Control label = screen.Controls.Find("mRightPanel", false)[0].Controls["mBoldLabel"];
                        bool none = name == "GxNobody_Back Up";
                        Assert.Equal(none, label.Visible);
                        // The label text is the same in both cases; only its visibility changes.
                        Assert.Equal("No inactive backups were found to restore.", label.Text);
                        Assert.Equal(!none, screen.Controls.Find("RestoreInactiveCtrl", true).Length == 1);
                    }
                }
            }
            finally
            {
                // Deletes the whole backup folder so that tests sharing the mount no longer see
                // the plan.
                Directory.Delete(Path.Combine(mMount.Root, "GxUser_Back Up"), true);
            }
        }

        [Fact]
        public void ChoosingUsbKeySearchesTheConnectedDrive()
        {
            using (SelectDestinationCtrl ctrl = new SelectDestinationCtrl(true))
            {
                string searched = null;
                ctrl.NextClicked += (destination, path) => { searched = path; return true; };
                // Single throws unless exactly one destination button carries the provider with
                // this id.
                ProviderSelectionButton usb = ctrl.Controls.Find("mDestinationPanel", false)[0].Controls.Cast<ProviderSelectionButton>()
                    .Single(b => ((RegisteredProvider)b.Tag).Id == "2F91BF94-F772-4308-B1D7-5ACA820543F8");
                // Control.OnClick is protected, so it is invoked through reflection to click the
                // button as a user would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(usb, new object[] { EventArgs.Empty });
                // Next with no destination shows a message, so the destination is checked first.
                Assert.Equal(mMount.Root, ctrl.Controls.Find("mDestinationPathLabel", true)[0].Text);
                ((Button)ctrl.Controls.Find("mRightButton", false)[0]).PerformClick();
                // The Next handler must receive the mount root as the searched path.
                Assert.Equal(mMount.Root, searched);
            }
        }
    }
}
