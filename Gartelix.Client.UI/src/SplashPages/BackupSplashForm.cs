/*
 * A borderless, branded splash window that shows a status line, a status icon and a progress bar
 * while work runs. The constructor applies the branded UI culture and the branding, each wrapped
 * so that a failure leaves the designer defaults in place. It then briefly toggles TopMost to
 * bring the window forward. OnSetStatusMessage, OnSetPercentage and CloseForm may be called from
 * any thread; each marshals onto the UI thread with Invoke when needed. The two progress methods
 * then pump messages with Application.DoEvents. A left mouse press on the form, or on any of its
 * labels or picture boxes, drags the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;
using Tanagra.Utility;
using Tanagra.Interop;
using Gartelix.Client.UI;
using System.Globalization;

namespace Gartelix.Client.UI.SplashPages
{
    public class BackupSplashForm : Form
    {
        /// <summary>
        /// Selects which image ShowStatus places in mLoadingImage.
        /// </summary>
        public enum StatusMessageIconType
        {
            IconLoading = 0,
            IconInfo = 1,
            IconError = 2
        }

        #region Fields

        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Stays null if building the culture from the branded language fails in the constructor.
        /// </summary>
        CultureInfo ci;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label mStatusLabel;
        private System.Windows.Forms.PictureBox mLoadingImage;
        private System.Windows.Forms.Label mCopyrightLabel;
        private System.Windows.Forms.PictureBox mPictureBox;
        private System.Windows.Forms.PictureBox mLogoPictureBox;
        /// <summary>
        /// Uses unsigned MinValue, MaxValue and Value; the designer sets the range from 0 to 100.
        /// </summary>
        private VistaStyleProgressBar.ProgressBar mProgressBar;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for BackupSplashForm
        /// </summary>
        public BackupSplashForm()
        {
            try
            {
                // Any failure here, such as an unrecognized language name, is swallowed, so the
                // thread keeps its previous UI culture.
                ci = new CultureInfo(Branding.Instance.Language, false);
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch
            { }

            InitializeComponent();

            try
            {
                // Branding failures are swallowed too, leaving the designer's FormStrings images
                // and default text on screen.
                DoBranding();
            }
            catch
            {
            }

            //Fix to issue on Citrix machine where loading form went behind other windows.
            TopMost = true;
            // Setting TopMost true then false raises the window above others once, without pinning
            // it on top.
            TopMost = false;
            this.Focus();
            this.Activate();
        }

        #endregion

        #region Form customization

        /// <summary>
        /// Set colors and logos on the form.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            //Branding the fonts on this form.
            b.SetFont(this);

            //Use transparant labels so that backgroundimage can be seen.
            //All image paths provided are chosen from form properties. Hence the imageType.*.
            b.SetAppLogo(mLogoPictureBox, Branding.ImageType.Loading_AppLogo);
            b.SetImage(mPictureBox, Branding.ImageType.Loading_PictureBox);
            b.SetBackgroundImage(this, Branding.ImageType.Splash, Branding.ColorType.SplashFormBackground);

            mCopyrightLabel.Text = b.GetName(Branding.NameType.Copyright);
        }

        /// <summary>
        /// Releasing mouse capture and sending WM_NCLBUTTONDOWN with HTCAPTION makes Windows treat
        /// the press as a press on a title bar, so the borderless form can be dragged.
        /// </summary>
        private void MoveWindow()
        {
            Win32Util.ReleaseCapture();
            Win32Util.SendMessage(Handle, (int)MessageType.WM_NCLBUTTONDOWN, (int)HitType.HTCAPTION, 0);
        }

        /// <summary> 
        /// Show a status message and update the progress bar.
        /// </summary>
        /// <param name="message">Message to set on splashscreen</param>
        /// <param name="current">Indicator for which message is to be displayed.</param>
        /// <param name="total">The total no of messages</param>
        public void OnSetStatusMessage(string message, int current, int total)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has applied the status
                    // and progress.
                    Invoke((MethodInvoker)(() =>
                    {
                        //Show status message.
                        ShowStatus(message, true, StatusMessageIconType.IconLoading);
                        // The int arguments are cast to ulong as given; for example, current 3 and
                        // total 10 set MaxValue 10 and Value 3.
                        mProgressBar.MaxValue = (ulong)total;
                        mProgressBar.Value = (ulong)current;
                    }));
                }
                else
                {
                    //Show status message.
                    ShowStatus(message, true, StatusMessageIconType.IconLoading);
                    mProgressBar.MaxValue = (ulong)total;
                    mProgressBar.Value = (ulong)current;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed update never interrupts the
                // caller's work.
                DBG.ERROR("### BackupSplashForm::OnSetStatusMessage() - " + ex.ToString());
            }
            // Pumps the calling thread's pending messages, so the form can repaint when the caller
            // is busy on the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Set the status bar percentage
        /// </summary>
        /// <param name="current">Indicator for which message is to be displayed.</param>
        /// <param name="total">The total no of messages</param>
        public void OnSetPercentage(int current, int total)
        {
            try
            {
                // Same marshaling as OnSetStatusMessage, but only the progress bar changes; the
                // status text and icon stay as they were.
                if (this.InvokeRequired)
                {
                    Invoke((MethodInvoker)(() =>
                    {
                        mProgressBar.MaxValue = (ulong)total;
                        mProgressBar.Value = (ulong)current;
                    }));
                }
                else
                {
                    mProgressBar.MaxValue = (ulong)total;
                    mProgressBar.Value = (ulong)current;
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BackupSplashForm::OnSetPercentage() - " + ex.ToString());
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Show or hide specified status.
        /// </summary>
        public void ShowStatus(string text, bool bShow, StatusMessageIconType iconType)
        {
            // IconError sets no image, so whichever icon was shown before stays.
            switch (iconType)
            {
                case StatusMessageIconType.IconLoading:
                    mLoadingImage.Image = FormStrings.green_glow;
                    break;
                case StatusMessageIconType.IconInfo:
                    mLoadingImage.Image = FormStrings.infoIcon;
                    break;
                case StatusMessageIconType.IconError:
                    break;
            }
            // bShow only shows or hides the icon; the text is replaced either way.
            mLoadingImage.Visible = bShow;
            mStatusLabel.Text = text;
            Application.DoEvents();
        }
        /// <summary>
        /// The designer wires this to the form and to every label and picture box, but not to the
        /// progress bar.
        /// </summary>
        private void OnlineBackupPlusSplash_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MoveWindow();
            }
        }

        public void CloseForm()
        {
            try
            {
                // Close and Dispose both run on the UI thread; any exception from either is
                // swallowed.
                if (this.InvokeRequired)
                {
                    Invoke((MethodInvoker)(() =>
                    {
                        Close();
                        this.Dispose();
                    }));
                }
                else
                {
                    Close();
                    this.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupSplashForm));
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mLoadingImage = new System.Windows.Forms.PictureBox();
            this.mCopyrightLabel = new System.Windows.Forms.Label();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            this.mLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.mProgressBar = new VistaStyleProgressBar.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.mLoadingImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mStatusLabel
            // 
            this.mStatusLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mStatusLabel, "mStatusLabel");
            this.mStatusLabel.Name = "mStatusLabel";
            this.mStatusLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            // 
            // mLoadingImage
            // 
            this.mLoadingImage.BackColor = System.Drawing.Color.Transparent;
            this.mLoadingImage.Image = FormStrings.green_glow;
            resources.ApplyResources(this.mLoadingImage, "mLoadingImage");
            this.mLoadingImage.Name = "mLoadingImage";
            this.mLoadingImage.TabStop = false;
            this.mLoadingImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            // 
            // mCopyrightLabel
            // 
            this.mCopyrightLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mCopyrightLabel, "mCopyrightLabel");
            this.mCopyrightLabel.Name = "mCopyrightLabel";
            this.mCopyrightLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            // 
            // mPictureBox
            // 
            this.mPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mPictureBox.Image = FormStrings.splash_logo;
            resources.ApplyResources(this.mPictureBox, "mPictureBox");
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.TabStop = false;
            this.mPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            // 
            // mLogoPictureBox
            // 
            this.mLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mLogoPictureBox.Image = FormStrings.splash_backuplogo;
            resources.ApplyResources(this.mLogoPictureBox, "mLogoPictureBox");
            this.mLogoPictureBox.Name = "mLogoPictureBox";
            this.mLogoPictureBox.TabStop = false;
            this.mLogoPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            // 
            // mProgressBar
            // 
            this.mProgressBar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            this.mProgressBar.MaxValue = ((ulong)(100ul));
            this.mProgressBar.MinValue = ((ulong)(0ul));
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.StartColor = System.Drawing.Color.FromArgb(0, 211, 40);
            this.mProgressBar.Value = ((ulong)(0ul));
            // 
            // BackupSplashForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = FormStrings.splash_background;
            this.Controls.Add(this.mProgressBar);
            this.Controls.Add(this.mLogoPictureBox);
            this.Controls.Add(this.mPictureBox);
            this.Controls.Add(this.mCopyrightLabel);
            this.Controls.Add(this.mLoadingImage);
            this.Controls.Add(this.mStatusLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BackupSplashForm";
            this.ShowInTaskbar = false;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnlineBackupPlusSplash_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.mLoadingImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
