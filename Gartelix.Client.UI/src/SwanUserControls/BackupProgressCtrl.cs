/*
 * A backup progress panel with a progress bar, a percent label and text labels for the file being
 * copied, the items already backed up, and either pending items or free space. Callers on any
 * thread use the public Show and Update methods. Each one queues its change on the UI thread with
 * BeginInvoke when InvokeRequired is true and otherwise changes the control directly. The
 * constructor localizes and brands the control, hides the three text labels, and caches their
 * designer texts as templates. The Update methods fill in those templates, so the current label
 * text is never read back as a template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Tanagra.Utility;

namespace Gartelix.Client.UI.SwanUserControls
{
	public class BackupProgressCtrl : System.Windows.Forms.UserControl
	{	
		[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "ShellExecute")]
		public static extern int ShellExecuteA(int hwnd, string lpOperation,string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
		private const int SW_SHOWNORMAL = 1;

		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// These templates are captured once in the constructor. The Update methods always format
		/// from them and overwrite the label text.
		/// </summary>
		private string mBackingUpText = string.Empty;
		private string mBackingUpFileText = string.Empty;
		private string mBackedUpText = string.Empty;
		private string mBackupItemsText = string.Empty;
		private string mPendingText = string.Empty;
		private string mPendingItemsText = string.Empty;
		private string mAvailableText = string.Empty;
		private CultureInfo ci;
		private bool mBranded = false;
		/// <summary>
		/// These are the default bar colours, kept when branding returns Color.Empty for the light
		/// or dark colour.
		/// </summary>
		private Color mBackingUpColor = Color.FromArgb(141,204,80);
		private Color mBackupCompleteColor = Color.FromArgb(63, 160, 212);

		#region Components
		private System.ComponentModel.IContainer components;		
		#endregion

		#region Public Properties

		/// <summary>
		/// Records which colour the bar chunks have, so UpdateProgressBar repaints only when the
		/// state changes. Setting ProgressBarColor changes only this record, not the bar, so the
		/// next UpdateProgressBar skips recolouring when the values match.
		/// </summary>
		private BarColor mBarColor;

		public BarColor ProgressBarColor
		{
			get { return mBarColor; }
			set { mBarColor = value; }
		}
		#endregion

		#region Control Data Members
		private DevComponents.DotNetBar.Controls.ProgressBarX mBackupProgressBar;
		private System.Windows.Forms.Label mBackingUpLabel;
		private System.Windows.Forms.Label mBackedUpLabel;
		private System.Windows.Forms.Label mPendingLabel;
		private System.Windows.Forms.ToolTip mToolTip;
		private System.Windows.Forms.Label mPercentCompleteLabel;
		#endregion

		//--------------------------------------------------------------------------------
		public BackupProgressCtrl()
		{
			try
			{
				// Set before InitializeComponent so the resource values applied to the child
				// controls come from the branding language. An unusable language leaves the
				// current culture in place.
				ci = new CultureInfo(Branding.Instance.Language, false);
				Thread.CurrentThread.CurrentUICulture = ci;
			}
			catch
			{}

			//
			// Required designer variable.
			//
			InitializeComponent();

			//
			// Set Branding
			//
			try
			{		
				DoBranding();	
			}
			catch
			{}

			// The text labels start hidden; the Update and Show methods make them visible once
			// they have something to show.
			mBackedUpLabel.Visible =
			mBackingUpLabel.Visible =
			mPendingLabel.Visible = false;

			// Built after InitializeComponent so the label text is the localized resource value.
			// For example, file name report.pdf and size text S give "<label text> report.pdf
			// (S)". With a percentage of 35, the second template adds "(35%)".
			mBackingUpFileText = mBackingUpLabel.Text + " {0} ({1})";
			mBackingUpText = mBackingUpLabel.Text + " {0} ({1})({2}%)";
			mBackedUpText = mBackedUpLabel.Text;
			// The backed-up and pending item texts share one resource template, filled with a
			// count as {0} and a size as {1}.
			mBackupItemsText = mPendingItemsText = resourcesFormStrings.GetString("TotalFileCountSize.Text");
			mPendingText = mPendingLabel.Text;
			mAvailableText = resourcesFormStrings.GetString("Available.Text");
		}

		private void DoBranding()
		{
			Branding b = Branding.Instance;
			b.SetFont(this);
			// The branding colours replace the defaults unless they come back as Color.Empty, in
			// which case the same default as the field initializer is restored.
			mBackingUpColor = b.GetColor(Branding.ColorType.LightColor);
			if (mBackingUpColor == Color.Empty)
			{ mBackingUpColor = Color.FromArgb(141, 204, 80); }

			mBackupCompleteColor = b.GetColor(Branding.ColorType.DarkColor);
			if (mBackupCompleteColor == Color.Empty)
			{ mBackupCompleteColor = Color.FromArgb(63, 160, 212); }
		}

		#region Public Methods

        public void ShowBackedUpLabel(bool b)
        {
            try
            {
                // All public methods follow this pattern. Off the UI thread, the change is only
                // queued and the method returns at once, so the label may not have changed yet
                // when the caller continues. The try covers only code run on the calling thread;
                // an exception inside the queued delegate is raised on the UI thread instead.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mBackedUpLabel.Visible = b;
                    });
                }
                else
                {
                    mBackedUpLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }


        public void ShowPendingLabel(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mPendingLabel.Visible = b;
                    });
                }
                else
                {
                    mPendingLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This toggles mPendingLabel, the same label ShowPendingLabel uses. Pending items and
        /// available space share that label, and whichever Update call ran last decides its text.
        /// </summary>
        public void ShowAvailableLabel(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mPendingLabel.Visible = b;
                    });
                }
                else
                {
                    mPendingLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }

        public void ShowFileTransferLabel(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mBackingUpLabel.Visible = b;
                    });
                }
                else
                {
                    mBackingUpLabel.Visible = b;
                }

            }
            catch (Exception) { }
        }

        public void ShowBackupProgressBar(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mBackupProgressBar.Visible = b;
                    });
                }
                else
                {
                    mBackupProgressBar.Visible = b;
                }
            }
            catch (Exception) { }
        }
            
        public void ShowPercentageComplete(bool b)
        {            
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        mPercentCompleteLabel.Visible = b;
                    });
                }
                else
                {
                    mPercentCompleteLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }
            
        public void UpdateBackedUpItems(string count, string size)
        {            
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {

                        // A count of "0" with no size text resets the label to its unformatted
                        // template and hides it. A count of "0" with a size, or any other count,
                        // is shown.
                        if (count == "0" && string.IsNullOrEmpty(size))
                        {
                            mBackedUpLabel.Text = mBackedUpText;
                            mBackedUpLabel.Visible = false;
                            return;
                        }
                        string strBackedUpItems = string.Format(mBackupItemsText, count, size);
                        // The template receives a newline as {0} and, as {1}, the count and size
                        // text built on the line above.
                        mBackedUpLabel.Text = string.Format(mBackedUpText, "\n", strBackedUpItems);
                        mBackedUpLabel.Visible = true;
                    });
                }
                else
                {
                    if (count == "0" && string.IsNullOrEmpty(size))
                    {
                        mBackedUpLabel.Text = mBackedUpText;
                        mBackedUpLabel.Visible = false;
                        return;
                    }

                    string strBackedUpItems = string.Format(mBackupItemsText, count, size);
                    mBackedUpLabel.Text = string.Format(mBackedUpText, "\n", strBackedUpItems);
                    mBackedUpLabel.Visible = true;
                }
            }
            catch (Exception) { }
        }
    


		public void UpdatePending(string count, string size)
        {   
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {

                        if (count == "0" && string.IsNullOrEmpty(size))
                        {
                            mPendingLabel.Text = mPendingText;
                            mPendingLabel.Visible = false;
                            return;
                        }

                        // This follows the same steps as UpdateBackedUpItems, using the pending
                        // template and label.
                        string strBackedUpItems = string.Format(mPendingItemsText, count, size);
                        mPendingLabel.Text = string.Format(mPendingText, "\n", strBackedUpItems);
                        mPendingLabel.Visible = true;
                    });
                }
                else {
                    if (count == "0" && string.IsNullOrEmpty(size))
                    {
                        mPendingLabel.Text = mPendingText;
                        mPendingLabel.Visible = false;
                        return;
                    }

                    string strBackedUpItems = string.Format(mPendingItemsText, count, size);
                    mPendingLabel.Text = string.Format(mPendingText, "\n", strBackedUpItems);
                    mPendingLabel.Visible = true;
                }
            }
            catch (Exception) { }
		}

        public void UpdateAvailableSpace(string size)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        // An empty size hides the label. Otherwise the size string is appended
                        // unchanged to the cached available text.
                        if (string.IsNullOrEmpty(size))
                        {
                            mPendingLabel.Text = mAvailableText;
                            mPendingLabel.Visible = false;
                            return;
                        }

                        mPendingLabel.Text = mAvailableText + size;
                        mPendingLabel.Visible = true;
                    });
                }
                else
                {
                    if (string.IsNullOrEmpty(size))
                    {
                        mPendingLabel.Text = mAvailableText;
                        mPendingLabel.Visible = false;
                        return;
                    }

                    mPendingLabel.Text = mAvailableText + size;
                    mPendingLabel.Visible = true;
                }
            }
            catch (Exception) { }
        }

        public void UpdateFileTransfer(string file, long size, int percentage)
        {
            try
            {
                // The size is formatted on the calling thread, before marshalling, after casting
                // the long to ulong.
                string fileSize = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB((ulong)size);		
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        if (!string.IsNullOrEmpty(file))
                        {
                            // Only the file name is shown, without its directory.
                            string strBackingUpFile = System.IO.Path.GetFileName(file);
                            if (strBackingUpFile != null)
                            {
                                int nLength = strBackingUpFile.Length;
                                // Names longer than 40 characters keep their first and last 20
                                // characters with "..." between them. A 50-character name
                                // therefore becomes 43 characters (20 + 3 + 20).
                                if (nLength > 40) { strBackingUpFile = strBackingUpFile.Substring(0, 20) + "..." + strBackingUpFile.Substring(nLength - 20, 20); }
                            }

                            // A percentage of 0 or less selects the template without the percent
                            // part.
                            if (percentage > 0)
                            {
                                mBackingUpLabel.Text = string.Format(mBackingUpText, strBackingUpFile, fileSize, percentage);
                            }
                            else
                            {
                                mBackingUpLabel.Text = string.Format(mBackingUpFileText, strBackingUpFile, fileSize);
                            }
                            mBackingUpLabel.Visible = true;
                        }
                        else
                        {
                            // A null or empty file hides the file line.
                            mBackingUpLabel.Visible = false;
                        }
                    });
                }
                else
                {
                    if (!string.IsNullOrEmpty(file))
                    {
                        string strBackingUpFile = System.IO.Path.GetFileName(file);
                        if (strBackingUpFile != null)
                        {
                            int nLength = strBackingUpFile.Length;
                            if (nLength > 40) { strBackingUpFile = strBackingUpFile.Substring(0, 20) + "..." + strBackingUpFile.Substring(nLength - 20, 20); }
                        }

                        if (percentage > 0)
                        {
                            mBackingUpLabel.Text = string.Format(mBackingUpText, strBackingUpFile, fileSize, percentage);
                        }
                        else
                        {
                            mBackingUpLabel.Text = string.Format(mBackingUpFileText, strBackingUpFile, fileSize);
                        }
                        mBackingUpLabel.Visible = true;
                    }
                    else
                    {
                        mBackingUpLabel.Visible = false;
                    }
                }
            }
            catch (Exception) { }
        }        

        
        public void ResetProgressBar()
        {
            // Passes 0 with forceMinimum false. UpdateProgressBar always makes the bar visible and
            // uses the light colour for any state other than BackupComplete, so a reset shows an
            // empty bar in that colour rather than hiding it.
            UpdateProgressBar(0, ViewState.DriveSelection, false);
        }
        
        /// <summary>
        /// These overloads default the state to BackingUp and enforce the minimum.
        /// </summary>
        public void UpdateProgressBar(int i)
        {
            UpdateProgressBar(i, ViewState.BackingUp);
        }

        public void UpdateProgressBar(int i, ViewState state)
        {
            UpdateProgressBar(i, state, true);
        }    
        
        public void UpdateProgressBar(int i, ViewState state, bool forceMinimum)
        {
            // With forceMinimum, values 1 to 3 are raised to 4, so 2 becomes 4. Values of 0 and of
            // 4 or more pass unchanged, with no upper clamp before the bar's Value setter.
            try
            {
                // zero is a special number... allow it through
                // but if it's not zero, make sure it's bigger than 4%
                if (forceMinimum && i > 0 && i < 4) i = 4;

                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        // Only BackupComplete selects the dark branding colour; every other state,
                        // including DriveSelection, uses the light one. ChunkColor and ChunkColor2
                        // are always given the same value.
                        switch (state)
                        {
                            case ViewState.BackupComplete:
                                if (mBarColor != BarColor.BackupComplete)
                                {
                                    mBackupProgressBar.ChunkColor = mBackupProgressBar.ChunkColor2 = mBackupCompleteColor;
                                    mBarColor = BarColor.BackupComplete;
                                }
                                break;
                            default:
                                if (mBarColor != BarColor.BackingUp)
                                {
                                    mBackupProgressBar.ChunkColor = mBackupProgressBar.ChunkColor2 = mBackingUpColor;
                                    mBarColor = BarColor.BackingUp;
                                }
                                break;
                        }

                        // Any update makes the bar visible, even after
                        // ShowBackupProgressBar(false) hid it.
                        if (!mBackupProgressBar.Visible)
                        {
                            mBackupProgressBar.Visible = true;
                        }

                        mBackupProgressBar.Value = i;
                    });
                }
                else
                {
                    switch (state)
                    {
                        case ViewState.BackupComplete:
                            if (mBarColor != BarColor.BackupComplete)
                            {
                                mBackupProgressBar.ChunkColor = mBackupProgressBar.ChunkColor2 = mBackupCompleteColor;
                                mBarColor = BarColor.BackupComplete;
                            }
                            break;
                        default:
                            if (mBarColor != BarColor.BackingUp)
                            {
                                mBackupProgressBar.ChunkColor = mBackupProgressBar.ChunkColor2 = mBackingUpColor;
                                mBarColor = BarColor.BackingUp;
                            }
                            break;
                    }

                    if (!mBackupProgressBar.Visible)
                    {
                        mBackupProgressBar.Visible = true;
                    }

                    mBackupProgressBar.Value = i;                  
                }                
            }
            catch (Exception) { }
		}

        public void UpdatePercentComplete(int percentage)
        {            
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        // The integer is shown as given followed by "%", so 35 displays "35%",
                        // with no range check.
                        mPercentCompleteLabel.Text = percentage + "%";
                    });
                }
                else
                {
                    mPercentCompleteLabel.Text = percentage + "%";
                }
            }
            catch (Exception) { }
        }
                
		#endregion

		#region Event Handlers
		private void mBackupProgressBar_Enter(object sender, EventArgs e)
		{
			// Reapplies culture and branding on the first Enter into the bar. mBranded, assigned
			// only here, stops later Enter events from repeating this. The DoBranding call is
			// unwrapped, so a failure propagates from the handler. Changing the culture here does
			// not reapply resources, so the labels and cached templates keep the texts loaded in
			// the constructor.
			if (mBranded)
			{
				return;
			}
			
			// Set Branding
			try
			{
				ci = new CultureInfo(Branding.Instance.Language, false);
				Thread.CurrentThread.CurrentUICulture = ci;
			}
			catch
			{}

			DoBranding();
			mBranded = true;
		}

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// The components container owns mToolTip, so disposing it disposes the tooltip. The
			// child controls are disposed by base.Dispose.
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupProgressCtrl));
			this.mBackupProgressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
			this.mBackingUpLabel = new System.Windows.Forms.Label();
			this.mBackedUpLabel = new System.Windows.Forms.Label();
			this.mPendingLabel = new System.Windows.Forms.Label();
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mPercentCompleteLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mBackupProgressBar
			// 
			this.mBackupProgressBar.BackColor = System.Drawing.Color.White;
			this.mBackupProgressBar.ChunkColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(204)))), ((int)(((byte)(80)))));
			this.mBackupProgressBar.ChunkColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(204)))), ((int)(((byte)(80)))));
			resources.ApplyResources(this.mBackupProgressBar, "mBackupProgressBar");
			this.mBackupProgressBar.Name = "mBackupProgressBar";
            this.mBackupProgressBar.Style = eDotNetBarStyle.OfficeXP;
			this.mBackupProgressBar.Enter += new System.EventHandler(this.mBackupProgressBar_Enter);
			// 
			// mBackingUpLabel
			// 
			this.mBackingUpLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBackingUpLabel, "mBackingUpLabel");
			this.mBackingUpLabel.Name = "mBackingUpLabel";
			// 
			// mBackedUpLabel
			// 
            this.mBackedUpLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBackedUpLabel, "mBackedUpLabel");
			this.mBackedUpLabel.Name = "mBackedUpLabel";
			// 
			// mPendingLabel
			// 
			this.mPendingLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mPendingLabel, "mPendingLabel");
			this.mPendingLabel.Name = "mPendingLabel";
			// 
			// mToolTip
			// 
			this.mToolTip.AutomaticDelay = 0;
			this.mToolTip.AutoPopDelay = 3000;
			this.mToolTip.InitialDelay = 0;
			this.mToolTip.ReshowDelay = 0;
			// 
			// mPercentCompleteLabel
			// 
			this.mPercentCompleteLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mPercentCompleteLabel, "mPercentCompleteLabel");
			this.mPercentCompleteLabel.Name = "mPercentCompleteLabel";
			// 
			// BackupProgressCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mPercentCompleteLabel);
			this.Controls.Add(this.mPendingLabel);
			this.Controls.Add(this.mBackedUpLabel);
			this.Controls.Add(this.mBackingUpLabel);
			this.Controls.Add(this.mBackupProgressBar);
			this.DoubleBuffered = true;
			this.Name = "BackupProgressCtrl";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
