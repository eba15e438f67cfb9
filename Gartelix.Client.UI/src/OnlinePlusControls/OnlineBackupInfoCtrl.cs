/*
 * A WinForms panel that tells the user about the initial and future online backups, with an OK
 * button that raises ExitClicked. The constructor builds the designer layout. DoBranding then
 * applies the brand's font, logo, button style and highlight colours, and puts the product name
 * into two labels. mBranded records that branding has run. The Enter handler repeats the branding,
 * using the brand's current language, only while mBranded is false, and the constructor always
 * leaves it true.
 */
#region

using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client.UI;
using Tanagra.DataClad;
using Tanagra.Utility;
using Branding = Tanagra.Utility.Branding;

#endregion

namespace Gartelix.Client.UI.OnlinePlusControls
{
    public class OnlineBackupInfoCtrl : UserControl
    {
        /// <summary>
        /// Static, so one value is shared by all instances; it stays empty until the first instance
        /// is constructed.
        /// </summary>
        public static string CtrlKey = string.Empty;
        private readonly ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings",
            Assembly.GetExecutingAssembly());
        /// <summary>
        /// Passing false for useUserOverride ignores the user's custom regional settings and takes
        /// the culture's defaults.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        private IContainer components;
        private BackupInfoExitHandler mExitClicked;
        private Label mBoldLabel;
        private Label mDescLabel;
        private Tanagra.DataClad.UI.GradientPanel mGradientPanel;
        private PictureBox mLogoPic;
        private Tanagra.Utility.CustomButton mOKButton;
        private Label mHighlightLabel;
        private Label mFutureBackupLabel;
        private Label mInitailBackupLabel;
        /// <summary>
        /// Set right after each DoBranding call, so the product-name formatting is not applied
        /// twice to the same label texts.
        /// </summary>
        private bool mBranded;
        public OnlineBackupInfoCtrl()
        {
            InitializeComponent();
            // InitializeComponent has already set Name to "BackupInfoCtrl", so the static CtrlKey
            // gets that value, and every new instance writes it again.
            CtrlKey = this.Name.ToString();
            // DoBranding works on the child controls, so it must follow InitializeComponent, which
            // creates them.
            DoBranding();
            mBranded = true;
        }

        public event BackupInfoExitHandler ExitClicked
        {
            // Synchronized instance accessors lock on this control while subscribing and
            // unsubscribing.
            [MethodImpl(MethodImplOptions.Synchronized)]add { mExitClicked += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]remove { mExitClicked -= value; }
        }

        /// <summary>
        /// Precondition: InitializeComponent has run. Not repeatable on one instance, because the
        /// label texts lose their placeholder after the first pass.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            //fonts
            b.SetFont(this);

            //Logo
            b.SetImage(mLogoPic);

            mOKButton.SetButtonStyle(CustomButton.ButtonStyle.BLUE);

            // The text colour is applied only when the brand supplied a box colour, so the
            // designer's white-on-green pair is never split.
            bool colorsUsed = b.SetBackColor(mHighlightLabel,
                                             Branding.ColorType.
                                                 ONLINE_PLUS_BACKUP_INFO_HIGHLIGHT_BOX);

            if (colorsUsed)
            {
                b.SetTextColor(mHighlightLabel,
                               Branding.ColorType.
                                   ONLINE_PLUS_BACKUP_INFO_HIGHLIGHT_TEXT);
            }
            string wsProductName = b.GetName(Branding.NameType.ONLINE_PLUS_SHORT);
            // The resource texts carry a {0} placeholder for the product name. Formatting replaces
            // it in place, so this must run only once per instance, and mBranded guards that.
            mHighlightLabel.Text = String.Format(mHighlightLabel.Text, wsProductName);
            mDescLabel.Text = String.Format(mDescLabel.Text, wsProductName);

        }

        /// <summary>
        /// Wired to Enter in InitializeComponent.
        /// </summary>
        private void BackupInfoCtrl_Enter(object sender, EventArgs e)
        {
            //static control was not rebranding,  so pass on branding to new controls.

            if(mBranded)
            {
                return;
            }
            ci = new CultureInfo(Branding.Instance.Language, false);
            // This sets the UI culture for the whole calling thread, so other forms on the UI
            // thread pick it up for later resource lookups.
            Thread.CurrentThread.CurrentUICulture = ci;
            DoBranding();
            mBranded = true;
 
        }

        #region Event Handling

        private void mOKButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        #endregion

        #region Private Methods
        private void Exit()
        {
            // With no subscribers mExitClicked is null, and OK does nothing.
            if (mExitClicked != null)
            {
                // Calls each subscriber in subscription order; an exception from one stops the
                // rest and propagates to the button's Click handler.
                mExitClicked();
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Takes no arguments, so subscribers learn only that OK was pressed.
        /// </summary>
        public delegate void BackupInfoExitHandler();

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (OnlineBackupInfoCtrl));
            mDescLabel = new Label();
            mLogoPic = new PictureBox();
            mHighlightLabel = new Label();
            mBoldLabel = new Label();
            mInitailBackupLabel = new Label();
            mOKButton = new CustomButton();
            mGradientPanel = new Tanagra.DataClad.UI.GradientPanel();
            mFutureBackupLabel = new Label();
            ((ISupportInitialize) (mLogoPic)).BeginInit();
            mGradientPanel.SuspendLayout();
            SuspendLayout();
            // 
            // mDescLabel
            // 
            resources.ApplyResources(mDescLabel, "mDescLabel");
            mDescLabel.BackColor = System.Drawing.Color.Transparent;
            mDescLabel.Name = "mDescLabel";
            // 
            // mLogoPic
            // 
            mLogoPic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(mLogoPic, "mLogoPic");
            mLogoPic.Name = "mLogoPic";
            mLogoPic.TabStop = false;
            // 
            // mHighlightLabel
            // 
            resources.ApplyResources(mHighlightLabel, "mHighlightLabel");
            mHighlightLabel.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (80)))),
                                                                     ((int) (((byte) (204)))),
                                                                     ((int) (((byte) (0)))));
            mHighlightLabel.ForeColor = System.Drawing.Color.White;
            mHighlightLabel.Name = "mHighlightLabel";
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(mBoldLabel, "mBoldLabel");
            mBoldLabel.BackColor = System.Drawing.Color.Transparent;
            mBoldLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            mBoldLabel.Name = "mBoldLabel";
            // 
            // mInitailBackupLabel
            // 
            mInitailBackupLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(mInitailBackupLabel, "mInitailBackupLabel");
            mInitailBackupLabel.Name = "mInitailBackupLabel";
            // 
            // mOKButton
            // 
            resources.ApplyResources(mOKButton, "mOKButton");
            mOKButton.BackColor = System.Drawing.Color.Transparent;
            mOKButton.ClickImage = ((System.Drawing.Image) (resources.GetObject("mOKButton.ClickImage")));
            mOKButton.CornerRadius = 0;
            mOKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            mOKButton.DisableImage = ((System.Drawing.Image) (resources.GetObject("mOKButton.DisableImage")));
            mOKButton.ForeColor = System.Drawing.Color.Black;
            mOKButton.HoverImage = ((System.Drawing.Image) (resources.GetObject("mOKButton.HoverImage")));
            mOKButton.Name = "mOKButton";
            mOKButton.NormalImage = ((System.Drawing.Image) (resources.GetObject("mOKButton.NormalImage")));
            mOKButton.ShieldIcon = false;
            mOKButton.Click += new System.EventHandler(mOKButton_Click);
            // 
            // mGradientPanel
            // 
            mGradientPanel.Color1 = System.Drawing.Color.FromArgb(((int) (((byte) (240)))),
                                                                  ((int) (((byte) (240)))),
                                                                  ((int) (((byte) (240)))));
            mGradientPanel.Color2 = System.Drawing.Color.White;
            mGradientPanel.Controls.Add(mFutureBackupLabel);
            mGradientPanel.Controls.Add(mOKButton);
            mGradientPanel.Controls.Add(mDescLabel);
            mGradientPanel.Controls.Add(mInitailBackupLabel);
            resources.ApplyResources(mGradientPanel, "mGradientPanel");
            mGradientPanel.GradientDir = Tanagra.DataClad.UI.GradientPanel.GRADIENTDIR.DIAG;
            mGradientPanel.Name = "mGradientPanel";
            // 
            // mFutureBackupLabel
            // 
            mFutureBackupLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(mFutureBackupLabel, "mFutureBackupLabel");
            mFutureBackupLabel.Name = "mFutureBackupLabel";
            // 
            // OnlineBackupInfoCtrl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(mLogoPic);
            Controls.Add(mHighlightLabel);
            Controls.Add(mBoldLabel);
            Controls.Add(mGradientPanel);
            DoubleBuffered = true;
            Name = "BackupInfoCtrl";
            Enter += new System.EventHandler(BackupInfoCtrl_Enter);
            ((ISupportInitialize) (mLogoPic)).EndInit();
            mGradientPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }

}
