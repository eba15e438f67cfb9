/*
 * A branded information panel showing a logo, a highlighted line and descriptive text, which
 * reports the user's OK click through the ExitClicked event. The constructor switches the thread's
 * UI culture to the branding language before building the controls, then applies branding once; if
 * that fails, the control's first Enter event tries again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;
using Tanagra.Utility;

namespace Gartelix.Client.UI.SwanUserControls
{
	public class BackupInfoCtrl : System.Windows.Forms.UserControl
	{		
		/// <summary>
		/// Static, so all instances share one value; each constructor overwrites it with this
		/// control's Name, which InitializeComponent sets to "BackupInfoCtrl".
		/// </summary>
		public static string CtrlKey = string.Empty;

		#region Components
		/// <summary>
		/// Keeps DoBranding from running again once it has succeeded; a second run would format
		/// label texts whose {0} placeholder was already replaced.
		/// </summary>
		private bool mBranded = false;
		private System.ComponentModel.IContainer components;

		#endregion


        #region Control Data Members
		private System.Windows.Forms.Label mDescLabel;
		private System.Windows.Forms.PictureBox mLogoPic;
		private System.Windows.Forms.Label mHighlightLabel;

		private System.Windows.Forms.Label mBoldLabel;
        private System.Windows.Forms.Label mNoteLabel;

        private Tanagra.Utility.CustomButton mOKButton;
		private Tanagra.DataClad.UI.GradientPanel mGradientPanel;
        #endregion
        #region Control Event Declaration

        public delegate void BackupInfoExitHandler();
		public event BackupInfoExitHandler ExitClicked;
        #endregion  

		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		private CultureInfo ci = Thread.CurrentThread.CurrentUICulture;

		//--------------------------------------------------------------------------------
		public BackupInfoCtrl()
		{	
			try
			{
				// Must run before InitializeComponent so ApplyResources loads texts for the
				// branding language; if the language is rejected, the culture from the field
				// initializer stays in effect.
				ci = new CultureInfo(Branding.Instance.Language, false);
				Thread.CurrentThread.CurrentUICulture = ci;
			}
			catch
			{
			}
			//
			// Required designer variable.
			//
			InitializeComponent();

            //
			// Reset
			//
			CtrlKey = this.Name.ToString();

            //
			// Set Branding
			//
			try
			{
				DoBranding();
				mBranded = true;
			}
			catch
			{}
		}

		private void DoBranding()
		{
			Branding b = Branding.Instance;
			b.SetFont(this);			
			b.SetImage(mLogoPic);
			mOKButton.SetButtonStyle(CustomButton.ButtonStyle.Normal);

            // background for highlight label
            bool alt = b.SetBackColor(mHighlightLabel, Branding.ColorType.OverlayBackgroundColor);
            // The overlay text colour is applied only when SetBackColor returns true.
            if (alt)
            {
                b.SetTextColor(mHighlightLabel, Branding.ColorType.OverlayTextColor);
            }

			string strClientType = b.GetName(Branding.NameType.MobilityType);
			// The resource texts serve as format strings, with {0} replaced by the mobility type
			// name from branding.
			mHighlightLabel.Text = string.Format(mHighlightLabel.Text, strClientType);
			mDescLabel.Text = string.Format(mDescLabel.Text, strClientType);						
		}

		private void BackupInfoCtrl_Enter(object sender, EventArgs e)
		{
			if (mBranded)
			{
				return;
			}
			
			// Set Branding
			try
			{
				// Unlike in the constructor, the DoBranding call below is not wrapped, so a
				// failure propagates out of this Enter handler and leaves mBranded false.
				ci = new CultureInfo(Branding.Instance.Language, false);
				Thread.CurrentThread.CurrentUICulture = ci;
			}
			catch
			{}

			DoBranding();
			mBranded = true;
		}

		private void mOKButton_Click(object sender, EventArgs e)
		{
			Exit();
		}

		private void Exit()
		{
			// Nothing happens when no handler is subscribed.
			if (ExitClicked != null)
			{
				ExitClicked();
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupInfoCtrl));
			this.mDescLabel = new System.Windows.Forms.Label();
			this.mLogoPic = new System.Windows.Forms.PictureBox();
			this.mHighlightLabel = new System.Windows.Forms.Label();
			this.mBoldLabel = new System.Windows.Forms.Label();
            this.mNoteLabel = new System.Windows.Forms.Label();
			this.mOKButton = new Tanagra.Utility.CustomButton();
			this.mGradientPanel = new Tanagra.DataClad.UI.GradientPanel();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
			this.mGradientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mDescLabel
			// 
			resources.ApplyResources(this.mDescLabel, "mDescLabel");
			this.mDescLabel.BackColor = System.Drawing.Color.Transparent;
			this.mDescLabel.Name = "mDescLabel";
			// 
			// mLogoPic
			// 
			this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLogoPic, "mLogoPic");
			this.mLogoPic.Name = "mLogoPic";
			this.mLogoPic.TabStop = false;
			// 
			// mHighlightLabel
			// 
			resources.ApplyResources(this.mHighlightLabel, "mHighlightLabel");
			this.mHighlightLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(204)))), ((int)(((byte)(0)))));
			this.mHighlightLabel.ForeColor = System.Drawing.Color.White;
			this.mHighlightLabel.Name = "mHighlightLabel";
			// 
			// mBoldLabel
			// 
			resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
			this.mBoldLabel.BackColor = System.Drawing.Color.Transparent;
			this.mBoldLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.mBoldLabel.Name = "mBoldLabel";
            // 
            // mNoteLabel
            // 
            this.mNoteLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mNoteLabel, "mNoteLabel");
            this.mNoteLabel.Name = "mNoteLabel";
			// 
			// mOKButton
			// 
			resources.ApplyResources(this.mOKButton, "mOKButton");
			this.mOKButton.BackColor = System.Drawing.Color.Transparent;
			this.mOKButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.ClickImage")));
			this.mOKButton.CornerRadius = 0;
			this.mOKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mOKButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.DisableImage")));
			this.mOKButton.ForeColor = System.Drawing.Color.Black;
			this.mOKButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.HoverImage")));
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.NormalImage")));
            this.mOKButton.ShieldIcon = false;
			this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
			//
			// mGradientPanel
			// 
			this.mGradientPanel.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.mGradientPanel.Color2 = System.Drawing.Color.White;
			this.mGradientPanel.Controls.Add(this.mOKButton);
			this.mGradientPanel.Controls.Add(this.mDescLabel);
			this.mGradientPanel.Controls.Add(this.mNoteLabel);
			resources.ApplyResources(this.mGradientPanel, "mGradientPanel");
			this.mGradientPanel.GradientDir = Tanagra.DataClad.UI.GradientPanel.GRADIENTDIR.VERTICAL;
			this.mGradientPanel.Name = "mGradientPanel";
			// 
			// BackupInfoCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.mLogoPic);
			this.Controls.Add(this.mHighlightLabel);
			this.Controls.Add(this.mBoldLabel);
			this.Controls.Add(this.mGradientPanel);
			this.DoubleBuffered = true;
			this.Name = "BackupInfoCtrl";
			this.Enter += new System.EventHandler(BackupInfoCtrl_Enter);
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
			this.mGradientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
