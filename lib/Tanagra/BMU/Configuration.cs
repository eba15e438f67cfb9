using System;
using System.Collections;
using System.IO;
using Tanagra.Utility;
using XMLSettings;

namespace Tanagra.BMU.Configuration
{
    /// <summary>
    /// How a new plan compares with the plans already at its destination.
    /// </summary>
    public enum ValidateResult
    {
        Success,
        Failure,
        Error,
        AlreadyExists,
        ExistsInactive
    }

    /// <summary>
    /// The settings of a folder sync plan made by the wizard.
    /// </summary>
    public class WizardConfigInfo
    {
        public Guid JobID;
        public string LeftFolder;
        public string RightFolder;
    }

    /// <summary>
    /// Creates and removes plans in the configuration.
    /// </summary>
    public static class ConfigLogic
    {
        /// <summary>
        /// Saves a new plan's settings as ConfigManager.PathToInstanceSettings(id): the settings
        /// the caller wrote (provider_instance_settings, a file that is moved in place), plus the
        /// Instance section (provider_type, provider_name, provider_instance_id,
        /// provider_instance_name) by which the engine loads the plan's provider, and the id as the
        /// plan's rules name it (ID), by which the screens find the rules. Returns the id.
        /// </summary>
        public static string CreateInstance(Hashtable config)
        {
            string id = Convert.ToString(config["provider_instance_id"]);
            if (id.Length == 0)
            {
                id = Guid.NewGuid().ToString().ToUpper();
            }
            // The engine names the file by the Guid's own text.
            string path = ConfigManager.Instance.PathToInstanceSettings(new Guid(id).ToString());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Settings temp = config["provider_instance_settings"] as Settings;
            if (temp != null && File.Exists(temp.XMLFileName))
            {
                File.Copy(temp.XMLFileName, path, true);
                File.Delete(temp.XMLFileName);
            }
            Settings settings = new Settings(string.Empty, path);
            settings.SaveSettingStr("Instance", "provider_type", Convert.ToString(config["provider_type"]));
            settings.SaveSettingStr("Instance", "provider_name", Convert.ToString(config["provider_name"]));
            settings.SaveSettingStr("Instance", "provider_instance_id", new Guid(id).ToString());
            settings.SaveSettingStr("Instance", "provider_instance_name", Convert.ToString(config["provider_instance_name"]));
            settings.SaveSettingStr("Instance", "ID", id);
            DBG.INFO("ConfigLogic::CreateInstance() - " + id + " " + config["provider_name"]);
            return id;
        }

        /// <summary>
        /// Saves a folder sync plan: its left folder is the source, its right folder the destination.
        /// </summary>
        public static string CreateInstance(WizardConfigInfo info)
        {
            Hashtable config = new Hashtable();
            config["provider_instance_id"] = info.JobID.ToString();
            config["provider_instance_name"] = Path.GetFileName(info.LeftFolder);
            string id = CreateInstance(config);
            Settings settings = new Settings(string.Empty, ConfigManager.Instance.PathToInstanceSettings(id));
            settings.SaveSettingStr("ProviderSettings", "usermachine", Path.GetFileName(info.LeftFolder));
            settings.SaveSettingStr("ProviderSettings", "dest", info.RightFolder);
            return id;
        }

        /// <summary>
        /// Removes the rules of one plan.
        /// </summary>
        public static void DeleteRules(ProcessingRules rules, string instanceId)
        {
            foreach (ProcessingRules.ProcessingRuleRow row in rules.ProcessingRule.Select())
            {
                if (string.Equals(row.ProviderID, instanceId, StringComparison.OrdinalIgnoreCase))
                {
                    rules.ProcessingRule.RemoveProcessingRuleRow(row);
                }
            }
        }
    }
}

namespace Tanagra.BMU.Login
{
    using System.Windows.Forms;

    /// <summary>
    /// Signs the user in to the online account: a dialog asks for the e-mail address and the
    /// password and the account server answers (HttpConnect.Login); a refusal is shown in the
    /// dialog. OK once signed in (ConfigManager's UserName is the address, and the names, e-mail
    /// and storage the server tells are kept as the Help menu's sign-in keeps them), Cancel when
    /// the user gives up.
    /// </summary>
    public class LoginWizard
    {
        public DialogResult RunWizard(Hashtable settings)
        {
            using (Form form = new Form())
            {
                form.Text = "Sign In";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new System.Drawing.Size(330, 145);
                TextBox email = AddField(form, "E-mail address:", 12);
                TextBox password = AddField(form, "Password:", 42);
                password.UseSystemPasswordChar = true;
                Label error = new Label();
                error.ForeColor = System.Drawing.Color.Red;
                error.SetBounds(12, 72, 306, 30);
                Button signIn = new Button();
                signIn.Text = "Sign In";
                signIn.SetBounds(162, 108, 75, 25);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(243, 108, 75, 25);
                signIn.Click += delegate
                {
                    string reply;
                    bool signedIn = HttpConnect.Login("login", email.Text, password.Text, String.Empty, out reply);
                    string answer = (reply ?? String.Empty).Split('\n')[0].Trim();
                    DBG.INFO("LoginWizard::RunWizard() - " + email.Text + ": " + answer);
                    if (signedIn)
                    {
                        form.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        error.Text = answer.Length == 0 ? "The account server cannot be reached." : answer;
                    }
                };
                form.Controls.AddRange(new Control[] { error, signIn, cancel });
                form.AcceptButton = signIn;
                form.CancelButton = cancel;
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// A label and a text box beside it, one line of the dialog.
        /// </summary>
        private static TextBox AddField(Form form, string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top + 3, 100, 20);
            TextBox box = new TextBox();
            box.SetBounds(118, top, 200, 20);
            form.Controls.Add(label);
            form.Controls.Add(box);
            return box;
        }
    }
}

namespace Tanagra.BMU.Tools
{
    using System.Windows.Forms;

    /// <summary>
    /// Lists the messages of a plan's log (its DataSource).
    /// </summary>
    public class MessageListBox : ListBox
    {
    }
}
