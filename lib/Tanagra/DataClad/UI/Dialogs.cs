/*
 * Three small modal forms built in code: a password prompt that closes with OK only on a matching,
 * non-empty entry; a list that returns the chosen JobInfo; and a checklist of rule tags whose OK
 * button gathers the backed-up files carrying the checked tags into MatchedFiles before closing.
 * Callers show each form with ShowDialog and read its result property afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;

namespace Tanagra.DataClad.UI
{
    /// <summary>
    /// Asks for a password twice; OK only when both are the same and not empty.
    /// </summary>
    public class SetPasswordDialog : Form
    {
        private TextBox mPassword = new TextBox();
        private TextBox mConfirm = new TextBox();

        public SetPasswordDialog()
        {
            Text = "Set password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 130);
            mPassword.UseSystemPasswordChar = mConfirm.UseSystemPasswordChar = true;
            mPassword.SetBounds(10, 10, 280, 20);
            mConfirm.SetBounds(10, 40, 280, 20);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(130, 90, 75, 25);
            // The OK button has no DialogResult of its own, so a click closes the form only
            // through this handler; on an empty or mismatched entry it does nothing and the form
            // stays open.
            ok.Click += delegate
            {
                if (mPassword.Text.Length > 0 && mPassword.Text == mConfirm.Text)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Button cancel = new Button();
            cancel.Text = "Cancel";
            // Setting DialogResult on the button lets a click close the form with Cancel without a
            // handler.
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(215, 90, 75, 25);
            Controls.AddRange(new Control[] { mPassword, mConfirm, ok, cancel });
            // Enter runs the same check as a click on OK, and Escape cancels.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public TextBox Password
        {
            get { return mPassword; }
        }
    }

    /// <summary>
    /// Lets the user pick one of the plans found in a store.
    /// </summary>
    public class SelectStoreJobForm : Form
    {
        private ListBox mList = new ListBox();
        private RuleTask mTask;

        public SelectStoreJobForm(JobInfo[] jobs, RuleTask task)
        {
            mTask = task;
            Text = "Select a backup";
            StartPosition = FormStartPosition.CenterParent;
            mList.Dock = DockStyle.Fill;
            mList.DisplayMember = "Name";
            // A null array leaves the list empty, so Job then returns null.
            if (jobs != null)
            {
                mList.Items.AddRange(jobs);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.DialogResult = DialogResult.OK;
            Controls.Add(mList);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>The chosen plan, or null.</summary>
        public JobInfo Job
        {
            get { return mList.SelectedItem as JobInfo; }
        }
    }

    /// <summary>
    /// Lets the user pick keyword tags of a plan's rules and finds the backed-up files carrying them.
    /// </summary>
    public class TagsListForm : Form
    {
        private IBackupProvider mProvider;
        private ArrayList mMatchedFiles = new ArrayList();
        private CheckedListBox mTags = new CheckedListBox();

        /// <param name="rules">The plan's include rules (ProcessingRuleRows): their tags are listed.</param>
        public TagsListForm(IBackupProvider provider, DataRow[] rules)
        {
            mProvider = provider;
            Text = "Tags";
            StartPosition = FormStartPosition.CenterParent;
            mTags.Dock = DockStyle.Fill;
            mTags.CheckOnClick = true;
            // Each row is cast to ProcessingRuleRow, so every element of rules must be one.
            foreach (ProcessingRules.ProcessingRuleRow row in rules)
            {
                foreach (string tag in ProcessingRulesHelper.GetTags(row))
                {
                    // A tag shared by several rules is listed once.
                    if (!mTags.Items.Contains(tag))
                    {
                        mTags.Items.Add(tag);
                    }
                }
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            // FindFiles runs before DialogResult is set, so MatchedFiles is already filled when
            // ShowDialog returns OK.
            ok.Click += delegate
            {
                FindFiles();
                DialogResult = DialogResult.OK;
            };
            Controls.Add(mTags);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// The backed-up files of the plan that carry any of the checked tags.
        /// </summary>
        private void FindFiles()
        {
            mMatchedFiles.Clear();
            // The checked tags are copied into an ArrayList and passed with the "Keywords" field;
            // each returned file is kept only when the provider reports it as in its manifest.
            foreach (string file in TaggingDB.Instance.GetTaggedFiles(new ArrayList(mTags.CheckedItems), "Keywords", null))
            {
                if (mProvider.IsFileInManifest(file))
                {
                    mMatchedFiles.Add(file);
                }
            }
            // Logs the count and the checked tags joined by commas, for example "12 files with
            // family, beach".
            DBG.INFO("TagsListForm::FindFiles() - " + mMatchedFiles.Count + " files with " + String.Join(", ",
                (string[])new ArrayList(mTags.CheckedItems).ToArray(typeof(string))));
        }

        public ArrayList MatchedFiles
        {
            get { return mMatchedFiles; }
        }
    }
}
