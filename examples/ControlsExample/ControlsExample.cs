/*
 * Opens Gartelix UI controls from a list, one for each entry, against the backup plan chosen in a
 * drop-down. CreateMainWindow loads the processing rules, starts the in-process engine service and
 * builds the list window. Double-clicking an entry calls Open with its index, which builds that
 * control, wires its events to the facade, the controllers or the shell's handlers, and shows it
 * through Show. Plans that are made, removed or edited are written through the facade or the rules
 * manager, and ListPlans then refills the drop-down so later entries see the change.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Gartelix.Client;
using Gartelix.Client.UI;
using Gartelix.Client.UI.Configuration;
using Gartelix.Client.UI.ErrorHandlerForms;
using Gartelix.Client.UI.OnlinePlusControls;
using Gartelix.Client.UI.Restore;
using Gartelix.Server.Providers;
using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.DataClad.Utility;
using JobInfo = Gartelix.Client.JobInfo;
using Tanagra.Utility;

namespace Gartelix.Examples
{
    /// <summary>
    /// The controls of Gartelix.Client.UI (and the online destination's configuration panel) that
    /// no BackupLite screen opens, each opened from a plain list. The program starts as BackupLite
    /// does (ClientShell.Run: remoting, settings and the facade; the rules and the engine service
    /// as the monitor shell loads them); the controls show the plan chosen above the list, and
    /// their events go to the program's own handlers: the facade, CreateBackupController,
    /// AdvancedConfigurationController and the monitor shell's Default*Handler methods.
    /// </summary>
    public class ControlsExample : ClientShell
    {
        #region Members

        /// <summary>
        /// The entry order is the contract with Open: an item's index in the list is the case
        /// number Open switches on, so inserting or reordering entries changes which control each
        /// entry opens.
        /// </summary>
        private static readonly string[] mControls =
        {
            "CreateBackupCtrl (DestinationInfoCtrl, OnlinePlusChartCtrl): make a plan",
            "PlansPanelCtrl (ActivityPlanPanelCtrl): Remove removes the plan",
            "AdvancedConfigurationForm: AdvancedConfigurationCtrl, Add: AddBackupRuleCtrl (SmartPicksCtrl, SmartTagCtrl)",
            "AdvancedConfigurationForm: AdvancedConfigurationCtrl, Add: AddBackupRuleCtrlLite",
            "OnlinePlusChartCtrl, OnlinePlusBarCtrl: the plan's files by type",
            "RestoreNamespace: deleted files of the folder below",
            "PruneBackupsForm: remove old versions",
            "TagsListForm: the plan's backed-up files by tag",
            "EvalForm",
            "OnlineBackupInfoCtrl",
            "BackupOnlineProviderConfigPanel"
        };

        /// <summary>
        /// The engine service is started in CreateMainWindow and disposed when the main window
        /// closes.
        /// </summary>
        private BMUService mService;
        /// <summary>
        /// Supplies the default handler for EvalForm's actions.
        /// </summary>
        private ConcreteMonitorShellBase mShell;
        /// <summary>
        /// Holds JobInfo objects shown by Name; its selection is the plan that most entries act on.
        /// </summary>
        private ComboBox mPlans = new ComboBox();
        /// <summary>
        /// The folder whose deleted files the restore entry lists; it starts at My Documents.
        /// </summary>
        private TextBox mFolder = new TextBox();

        #endregion

        [STAThread]
        private static void Main(string[] args)
        {
            new ControlsExample().Run(args);
        }

        protected override Form CreateMainWindow(string[] args)
        {
            // The rules path must be set before LoadRules reads it; the same file is written back
            // after a plan is removed.
            ProcessingRulesManager.PathToRules = ConfigManager.Instance.AppDataPath("BackupRules.xml");
            ProcessingRulesManager.Instance.LoadRules();
            // The engine service starts before the window is built, because ListPlans at the end
            // already asks the facade for plans.
            mService = new BMUService(ConfigurationManager.AppSettings["Gartelix.Server.ServiceInternalName"]);
            mService.DoOnStart();
            mShell = new ConcreteMonitorShellBase();

            Form main = new Form();
            main.Text = "Gartelix controls";
            main.ClientSize = new Size(560, 300);
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            list.Items.AddRange(mControls);
            // With nothing selected, SelectedIndex is -1, which passes Open's plan check and
            // matches no case, so the double-click does nothing.
            list.DoubleClick += delegate { Open(list.SelectedIndex); };
            mPlans.Dock = DockStyle.Top;
            mPlans.DropDownStyle = ComboBoxStyle.DropDownList;
            mPlans.DisplayMember = "Name";
            mFolder.Dock = DockStyle.Bottom;
            mFolder.Text = SpecialPaths.GetSpecialPath("[MyDocuments]");
            // The list is added first, so it sits at index 0 and is docked last, filling whatever
            // space the top combo box and the bottom text box leave.
            main.Controls.AddRange(new Control[] { list, mPlans, mFolder });
            ListPlans();
            // Disposing the service withdraws the published engine controller when the window
            // closes.
            main.FormClosed += delegate { mService.Dispose(); };
            return main;
        }

        /// <summary>
        /// The engine's plans, the chosen one kept.
        /// </summary>
        private void ListPlans()
        {
            // The chosen plan is read before Clear, because Clear drops the selection.
            JobInfo chosen = mPlans.SelectedItem as JobInfo;
            mPlans.Items.Clear();
            foreach (JobInfo job in Facade.EnumJobs(ProviderType.All))
            {
                mPlans.Items.Add(job);
                // Because && binds before ||, a job is selected when it is the previously chosen
                // plan or when nothing is selected yet. With plans A, B and C and B chosen before:
                // A is selected as the first, then B replaces it, and C changes nothing; if B was
                // removed, A stays selected.
                if (chosen != null && job.Id == chosen.Id || mPlans.SelectedIndex < 0)
                {
                    mPlans.SelectedItem = job;
                }
            }
        }

        private void Open(int index)
        {
            JobInfo job = mPlans.SelectedItem as JobInfo;
            IMessageSinkController plan = job == null ? null : job.Controller;
            // Entries 1 to 7 need a plan's controller. Entry 0 makes a plan, and entries 8 to 10
            // work without one, so they pass even when the drop-down is empty.
            if (plan == null && index > 0 && index < 8)
            {
                MessageBox.Show("Make a plan first (CreateBackupCtrl).");
                return;
            }
            switch (index)
            {
                case 0:
                    CreateBackupCtrl create = new CreateBackupCtrl();
                    ArrayList destinations = new ArrayList();
                    foreach (DriveItem drive in new DriveItemManager(MDriveInfo.GetDrives(false, true, true, true, true), null, null, null).DriveItems)
                    {
                        // Each local drive from the drive manager becomes a destination, stamped
                        // with the current time in the yyyy-MM-dd_HH-mm-ss pattern.
                        destinations.Add(new DestinationItem(drive, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), drive.DriveDescription, false));
                    }
                    // The online store ("On", as an online plan's destination "Online" begins).
                    destinations.Add(new DestinationItem(new DriveItem(new MDriveInfo("On"), "Online", "Online"),
                        DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), "Online", false));
                    create.AddToDestinationList(destinations);
                    // The CreateBackup handler closes this control's form whether or not the plan
                    // was made.
                    create.OnCreateBackup += CreateBackup;
                    Show(create, create.Text);
                    break;
                case 1:
                    PlansPanelCtrl plans = new PlansPanelCtrl();
                    foreach (JobInfo each in Facade.EnumJobs(ProviderType.All))
                    {
                        ActivityPlanPanelCtrl panel = new ActivityPlanPanelCtrl();
                        // Every plan gets its own activity panel, not only the chosen one.
                        panel.Initialize(each.Controller);
                        plans.BackupPlansPanelListBox.Controls.Add(panel);
                    }
                    // Remove acts on job, the plan chosen in the drop-down when the entry was
                    // opened, not on a panel selected in the list.
                    plans.RemoveButton.Click += delegate
                    {
                        Facade.RemoveJob(job.Id);
                        // The remaining rules are saved to the file CreateMainWindow loaded, and
                        // the drop-down is then refilled so the removed plan disappears from it.
                        ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));
                        ListPlans();
                        plans.FindForm().Close();
                    };
                    // job is non-null here, because the check above returns when there is no plan.
                    Show(plans, job.Name);
                    break;
                case 2:
                case 3:
                    // Entry 3 passes lite as true, which makes the Add button open
                    // AddBackupRuleCtrlLite.
                    ShowAdvancedConfiguration(plan, index == 3);
                    break;
                case 4:
                    ShowFileTypes(plan);
                    break;
                case 5:
                    // Lists deletions under the folder typed in the bottom box across every plan's
                    // controller, with DateTime.MinValue as the date argument.
                    new RestoreNamespace(mFolder.Text, DateTime.MinValue, Facade.GetEngineController().EnumMessageSinkControllers()).Show();
                    break;
                case 6:
                    using (PruneBackupsForm prune = new PruneBackupsForm(plan))
                    {
                        // Old versions are removed only when the dialog ends with OK, using the
                        // instances chosen in it; the using block disposes the form either way.
                        if (prune.ShowDialog() == DialogResult.OK)
                        {
                            ((BackupProviderBase)plan.GetProvider()).RemoveInstances(prune.SelectedInstances);
                        }
                    }
                    break;
                case 7:
                    // Takes the rows of the chosen plan's rules, matched by job.Id, whose Action
                    // is Include.
                    DataRow[] rows = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules,
                        job.Id.ToString(), true).ProcessingRule.Select("Action = 'Include'");
                    using (TagsListForm tags = new TagsListForm((IBackupProvider)plan.GetProvider(), rows))
                    {
                        if (tags.ShowDialog() == DialogResult.OK)
                        {
                            // MatchedFiles is converted to a string array so the matched paths can
                            // be shown one per line.
                            MessageBox.Show(string.Join("\n", (string[])tags.MatchedFiles.ToArray(typeof(string))), tags.Text);
                        }
                    }
                    break;
                case 8:
                    Gartelix.Client.UI.EvalForm.EvalForm eval = new Gartelix.Client.UI.EvalForm.EvalForm();
                    eval.OnEvalFormAction += mShell.DefaultEvalFormActionHandler;
                    eval.Show();
                    break;
                case 9:
                    OnlineBackupInfoCtrl info = new OnlineBackupInfoCtrl();
                    // Show returns the form so that the control's Exit can close it.
                    Form infoForm = Show(info, info.Name);
                    info.ExitClicked += delegate { infoForm.Close(); };
                    break;
                case 10:
                    // A user not signed in is asked to sign in to the online account first.
                    BackupOnlineProviderConfigPanel online = new BackupOnlineProviderConfigPanel();
                    Show(online, "BackupOnlineProviderConfigPanel");
                    online.Initialize(RuleTask.CreateNew, null, String.Empty);
                    break;
            }
        }

        /// <summary>
        /// Makes the plan as BackupLite does: CreateBackupController writes it, the facade adds it.
        /// </summary>
        private void CreateBackup(object sender, CreateBackupEventArgs args)
        {
            Hashtable metrics = null, calendar = null, source = null, age = null;
            // The four tables start as null and are passed by ref for CreateBackup to fill; they
            // are not used afterwards.
            CreateBackupResponse response = new CreateBackupController().CreateBackup(args.DestinationItem, "Backup",
                ref metrics, ref calendar, ref source, ref age);
            if (response.SaveBackupResponse == CreateBackupController.SaveBackupResponse.Success)
            {
                // Only a successful save adds the plan to the engine and refreshes the drop-down.
                Facade.AddJob(response.RuleConfig, response.ProcessingRules);
                ListPlans();
            }
            ((Control)sender).FindForm().Close();
        }

        /// <summary>
        /// The plan's rules with their tallies; Add stacks the add-rule control on top, whose
        /// choices go to the controller; OK saves the rules as BackupLite saves its settings.
        /// </summary>
        private void ShowAdvancedConfiguration(IMessageSinkController plan, bool lite)
        {
            // This id ties together the rule filter, both controls, the controller and the save on
            // OK.
            Guid id = plan.GetMessageSinkId();
            // The plan's rules are taken from the global rules through CopyHack; this one object
            // is then shared by the control, the controller and either add-rule control.
            ProcessingRules rules = ProcessingRulesHelper.CopyHack(ProcessingRulesHelper.FilterByProviderID(
                ProcessingRulesManager.Instance.Rules, id.ToString(), true));
            AdvancedConfigurationForm form = new AdvancedConfigurationForm();
            AdvancedConfigurationCtrl config = new AdvancedConfigurationCtrl(true, false, id, false, 1, false, false, 0);
            AdvancedConfigurationController controller = new AdvancedConfigurationController(rules, config, id, string.Empty, true);
            config.OnAddRulesAction += controller.AddRulesAction;
            config.OnRemoveRulesAction += controller.RemoveRulesAction;
            config.OnRemoveTagRulesAction += controller.RemoveTagRulesAction;
            config.OnAddPathRulesAction += controller.AddPathToRulesAction;
            // IsDefaultRuleHandler is a delegate rather than an event, so the control asks the
            // controller directly.
            config.IsDefaultRuleHandler = controller.IsDefaultRule;
            config.ProcessingRules = rules;
            // AddRulesToUI is called once the rules are assigned and the handlers are wired,
            // filling the control from the controller's rules.
            controller.AddRulesToUI();
            config.OnDisplayAddBackupRuleCtrlHandler += delegate
            {
                // lite was fixed when the entry was opened; each Add click builds a fresh add-rule
                // control.
                if (lite)
                {
                    AddBackupRuleCtrlLite add = new AddBackupRuleCtrlLite();
                    add.Rules = rules;
                    add.ExitClicked += delegate
                    {
                        AddRules(controller, add, add.OkClicked, null, add.CheckedIncludeLocalFolders, add.FileExtensions, null);
                        // After the choices are applied, the add control is removed, which leaves
                        // the configuration control on the form.
                        form.RemoveUserControl();
                    };
                    form.AddUserControl(add, "AddBackupRuleCtrlLite");
                }
                else
                {
                    AddBackupRuleCtrl add = new AddBackupRuleCtrl();
                    add.Rules = rules;
                    add.IsDefaultRuleHandler = controller.IsDefaultRule;
                    add.IsLocationRuleHandler = controller.IsLocationRule;
                    add.ExitClicked += delegate
                    {
                        // The full control passes smart picks and tag items; the lite control
                        // passes null for both.
                        AddRules(controller, add, add.OkClicked, add.CheckedIncludeSmartPick, add.CheckedIncludeLocalFolders,
                            add.FileExtensions, add.CheckedIncludeTagItems);
                        form.RemoveUserControl();
                    };
                    form.AddUserControl(add, "AddBackupRuleCtrl");
                }
            };
            // saveSettings and createBackup are ignored. config.OkClicked decides whether to save,
            // and providerId names the plan to save and reconfigure.
            config.ExitClicked += delegate(bool saveSettings, bool createBackup, Guid providerId)
            {
                if (config.OkClicked)
                {
                    CreateBackupController save = new CreateBackupController();
                    save.CurrentProcessingRules = controller.ProcessingRules;
                    // The controller's rules are saved for the plan before the engine controller's
                    // ConfigMessageSink is called with the same id.
                    save.SaveModifiedBackupInfo(providerId);
                    Facade.GetEngineController().ConfigMessageSink(providerId);
                }
                // Tallies are cancelled on both OK and Cancel before the form closes.
                config.CancelTallies();
                form.Close();
            };
            form.AddUserControl(config, "AdvancedConfigurationCtrl");
            form.Show();
        }

        /// <summary>
        /// Hands the add-rule control's choices to the controller's handlers.
        /// </summary>
        private static void AddRules(AdvancedConfigurationController controller, object sender, bool ok,
            ProcessingRules.ProcessingRuleRow[] picks, string[] folders, string[] extensions, TagItem[] tags)
        {
            // A cancelled add control adds nothing.
            if (!ok)
            {
                return;
            }
            // picks is null when the lite control calls and then counts as empty.
            foreach (ProcessingRules.ProcessingRuleRow row in picks ?? new ProcessingRules.ProcessingRuleRow[0])
            {
                controller.AddRulesAction(sender, new AddRuleActionEventArgs(row));
            }
            foreach (string folder in folders)
            {
                // Each folder becomes one Include rule carrying the whole extension list; for
                // example, two folders give two path rules with the same extensions.
                controller.AddPathToRulesAction(sender, new AddPathRuleActionEventArgs(RulesAction.Include, folder, extensions));
            }
            // tags is null when the lite control calls and then counts as empty.
            foreach (TagItem tag in tags ?? new TagItem[0])
            {
                controller.AddTagToRulesAction(sender, new AddTagRuleActionEventArgs(RulesAction.Include, tag));
            }
        }

        /// <summary>
        /// The bytes of the plan's files by the charts' types, counted in the plan's folders and
        /// sorted by the program's known extensions.
        /// </summary>
        private void ShowFileTypes(IMessageSinkController plan)
        {
            OnlinePlusChartCtrl chart = new OnlinePlusChartCtrl();
            OnlinePlusBarCtrl bar = new OnlinePlusBarCtrl();
            // The bar's scale is the destination's whole capacity, its free space plus its used
            // space.
            bar.MaxDiskSpace = plan.GetFreeSpace() + plan.GetUsedSpace();
            Panel both = new Panel();
            // The panel is sized to hold the chart above the bar, and Show gives the form this
            // size.
            both.Size = new Size(chart.Width, chart.Height + bar.Height);
            chart.Dock = DockStyle.Fill;
            bar.Dock = DockStyle.Bottom;
            both.Controls.AddRange(new Control[] { chart, bar });
            Form form = Show(both, plan.GetName());
            Hashtable types = new Hashtable();
            string[] groups = { "9C7D0D25-8943-45E9-A484-951A8F6A2315", "4510D4AF-2510-402C-80B5-BAE99A74DDEE",
                "49475A5B-129F-4AC9-A528-8412B453B561", "951B8A15-B83B-4AD3-B0D6-0F0D594F6B12" };
            // Each group's position in the array becomes the FileType value its extensions map to:
            // the first group's extensions map to FileType 0, the second group's to 1, and so on.
            for (int type = 0; type < groups.Length; type++)
            {
                foreach (string ext in KnownApplicationsHelper.Instance.GetFileTypes(new Guid(groups[type])))
                {
                    // Keys drop the first character and are lower-cased, so ".JPG" is stored as
                    // "jpg"; an extension listed in two groups keeps the later group.
                    types[ext.Substring(1).ToLowerInvariant()] = (FileType)type;
                }
            }
            ProcessingRules rules = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules,
                plan.GetMessageSinkId().ToString(), true);
            // A tag rule's pictures lie in folders counted already.
            PathSpec[] paths = Array.FindAll(ProcessingRulesHelper.PathsForRules(rules, true), p => p.Tags.Length == 0);
            // The tally runs over the remaining rule paths, skipping the rules' exclusion paths
            // and the blacklist.
            FSTally2Command tally = new FSTally2Command(form, new FSTally2(false), Array.ConvertAll(paths, p => p.Path), true, null,
                null, ProcessingRulesHelper.ExclusionPathsForRules(rules), Blacklist.Instance, false, true);
            tally.Completed += delegate
            {
                // One byte total for each FileType value from 0 to 4, indexed by casting the type.
                ulong[] bytes = new ulong[5];
                foreach (DictionaryEntry entry in tally.TallyInfo.FileTypeDistribution)
                {
                    // An extension found in no group makes the Hashtable return null, and ?? sends
                    // its bytes to FileType.Others.
                    bytes[(int)(types[entry.Key] ?? FileType.Others)] += ((TotalTally)entry.Value).TotalBytes;
                }
                // The chart's used space is the tally's overall total, while the per-type values
                // below come from the distribution.
                chart.UsedDiskSpace = tally.TallyInfo.TotalBytes;
                for (int type = 0; type < bytes.Length; type++)
                {
                    // Every slot is sent, zeros included, so the chart and the bar show the same
                    // five types.
                    chart.UpdateFileItem((FileType)type, bytes[type], Unit.Bytes);
                    bar.UpdateFileItem((FileType)type, bytes[type], Unit.Bytes);
                }
            };
            // Start is called only after Completed is wired, so the result cannot arrive before
            // the handler is attached.
            tally.Start();
        }

        private static Form Show(Control control, string title)
        {
            Form form = new Form();
            form.Text = title;
            // The form takes the control's size before the control is docked to Fill, because
            // docking makes the control follow the form's size instead.
            form.ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }
    }
}
