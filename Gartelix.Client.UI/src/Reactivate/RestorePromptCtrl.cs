/*
 * Asks the user whether to restore a named backup and passes the answer to a controller through
 * DoneClicked, or signals a step back through BackClicked. The bold label's designer text is kept
 * as a template, so the backup name can be filled in at construction and again whenever BackupName
 * is set, from any thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using System.Resources;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Reactivate
{
    public class RestorePromptCtrl : UserControl
    {
        /// <summary>
        /// Static and shared by all instances; the constructor sets it to the Name assigned by
        /// InitializeComponent, "RestorePromptCtrl".
        /// </summary>
        public static String CtrlKey = String.Empty;

        /// <summary>
        /// Controller will subscribe to this event to get notified when the "Done" button is clicked
        /// </summary>
        public event DoneHandler DoneClicked;
        public delegate void DoneHandler(bool restore);

        /// <summary>
        /// Controller will subscribe to this event to get notified when the back button is clicked
        /// </summary>
        public event BackHandler BackClicked;
        public delegate void BackHandler(string ctrlKey);

        private System.ComponentModel.IContainer components;
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        private Label mPromptLabel;
        private RadioButton mDontRestoreRadioButton;
        private RadioButton mDoRestoreRadioButton;
        private Label mBoldLabel;
        private CustomButton mDoneButton;
        private Label mDescLabel;
        /// <summary>
        /// Holds the bold label's unformatted designer text, with a {0} placeholder for the backup
        /// name.
        /// </summary>
        private string mBoldLabelText = String.Empty;
        private CustomButton mBackButton;

        private string mBackupName = String.Empty;
        public string BackupName
        {
            get { return mBackupName; }
            set 
            { 
                mBackupName = value;
                UpdateBackupName(mBackupName);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RestorePromptCtrl(string backupName)
        {
            // Set before InitializeComponent so the designer resources load for the branding
            // language.
            Thread.CurrentThread.CurrentUICulture = ci;

            // This call is required by the Win Form Designer.
            InitializeComponent();

            CtrlKey = Name;
            mBackupName = backupName;
            
            // Captured before the first format; without it, later updates would format text that
            // has already been filled in and no longer holds the placeholder.
            mBoldLabelText = mBoldLabel.Text;
            mBoldLabel.Text = String.Format(mBoldLabelText, mBackupName);

            DoBranding();
        }

        private void UpdateBackupName(string backupName)
        {
            // Label text may only be set on the thread that owns the control, so a setter call
            // from another thread is passed to that thread with a blocking Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate() 
                {
                    mBoldLabel.Text = String.Format(mBoldLabelText, backupName);
                }));
            }
            else
            {
                mBoldLabel.Text = String.Format(mBoldLabelText, backupName);
            }
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            branding.SetFont(this);

            mDoneButton.SetButtonStyle(CustomButton.ButtonStyle.Primary);
        }

        private void mBackButton_Click(object sender, EventArgs e)
        {
            if (BackClicked != null)
            {
                BackClicked(CtrlKey);
            }
        }

        private void mDoneButton_Click(object sender, EventArgs e)
        {
            if (DoneClicked != null)
            {
                // Passes true when the restore option is chosen; the designer checks that radio
                // button by default, and because both radio buttons share this container, at most
                // one is checked.
                DoneClicked(mDoRestoreRadioButton.Checked);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RestorePromptCtrl));
            this.mPromptLabel = new System.Windows.Forms.Label();
            this.mDontRestoreRadioButton = new System.Windows.Forms.RadioButton();
            this.mDoRestoreRadioButton = new System.Windows.Forms.RadioButton();
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mDoneButton = new Tanagra.Utility.CustomButton();
            this.mDescLabel = new System.Windows.Forms.Label();
            this.mBackButton = new Tanagra.Utility.CustomButton();
            this.SuspendLayout();
            // 
            // mPromptLabel
            // 
            resources.ApplyResources(this.mPromptLabel, "mPromptLabel");
            this.mPromptLabel.BackColor = System.Drawing.Color.Transparent;
            this.mPromptLabel.ForeColor = System.Drawing.Color.Black;
            this.mPromptLabel.Name = "mPromptLabel";
            // 
            // mDontRestoreRadioButton
            // 
            resources.ApplyResources(this.mDontRestoreRadioButton, "mDontRestoreRadioButton");
            this.mDontRestoreRadioButton.Name = "mDontRestoreRadioButton";
            this.mDontRestoreRadioButton.TabStop = true;
            this.mDontRestoreRadioButton.UseVisualStyleBackColor = true;
            // 
            // mDoRestoreRadioButton
            // 
            resources.ApplyResources(this.mDoRestoreRadioButton, "mDoRestoreRadioButton");
            this.mDoRestoreRadioButton.Checked = true;
            this.mDoRestoreRadioButton.Name = "mDoRestoreRadioButton";
            this.mDoRestoreRadioButton.TabStop = true;
            this.mDoRestoreRadioButton.UseVisualStyleBackColor = true;
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.BackColor = System.Drawing.Color.Transparent;
            this.mBoldLabel.ForeColor = System.Drawing.Color.Black;
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // mDoneButton
            // 
            resources.ApplyResources(this.mDoneButton, "mDoneButton");
            this.mDoneButton.BackColor = System.Drawing.Color.Transparent;
            this.mDoneButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mDoneButton.ClickImage")));
            this.mDoneButton.CornerRadius = 0;
            this.mDoneButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mDoneButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mDoneButton.DisableImage")));
            this.mDoneButton.ForeColor = System.Drawing.Color.Black;
            this.mDoneButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mDoneButton.HoverImage")));
            this.mDoneButton.Name = "mDoneButton";
            this.mDoneButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mDoneButton.NormalImage")));
            this.mDoneButton.ShieldIcon = false;
            this.mDoneButton.Click += new System.EventHandler(this.mDoneButton_Click);
            // 
            // mDescLabel
            // 
            this.mDescLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mDescLabel, "mDescLabel");
            this.mDescLabel.ForeColor = System.Drawing.Color.Black;
            this.mDescLabel.Name = "mDescLabel";
            // 
            // mBackButton
            // 
            resources.ApplyResources(this.mBackButton, "mBackButton");
            this.mBackButton.BackColor = System.Drawing.Color.Transparent;
            this.mBackButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mBackButton.ClickImage")));
            this.mBackButton.CornerRadius = 0;
            this.mBackButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mBackButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mBackButton.DisableImage")));
            this.mBackButton.ForeColor = System.Drawing.Color.Black;
            this.mBackButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mBackButton.HoverImage")));
            this.mBackButton.Name = "mBackButton";
            this.mBackButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mBackButton.NormalImage")));
            this.mBackButton.ShieldIcon = false;
            this.mBackButton.Click += new System.EventHandler(this.mBackButton_Click);
            // 
            // RestorePromptCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBackButton);
            this.Controls.Add(this.mDescLabel);
            this.Controls.Add(this.mPromptLabel);
            this.Controls.Add(this.mDontRestoreRadioButton);
            this.Controls.Add(this.mDoRestoreRadioButton);
            this.Controls.Add(this.mBoldLabel);
            this.Controls.Add(this.mDoneButton);
            this.Name = "RestorePromptCtrl";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
