using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Security.Permissions;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Alerts
{
	/// <summary>
	/// This form is used, much like the desktop alerts, to display information to the user.
	/// It is shown in the lower-right corner of the screen, stays on top and does not appear
	/// in the taskbar.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	public class SummaryAlertForm : FadingForm
	{
		#region Events and Delegate Wire Ups
		SummaryAlertActionHandler dummy;

		/// <summary>
		/// AddOnSummaryAlertAction - This adds or removes anyone to or from the OnSummaryAlertAction event list.
		/// </summary>
		public event SummaryAlertActionHandler OnSummaryAlertAction 
		{
			// Synchronized add and remove serialize changes to the handler list across threads.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				dummy += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				dummy -= value;
			}
		}

		#endregion

		#region Form Controls
		/// <summary>
		/// General picture box as opposed to the text message picture boxes.
		/// </summary>
		public PictureBox PicBox;

		/// <summary>
		/// Picture box to display with the first text message.
		/// </summary>
		public PictureBox MsgPic1;

		/// <summary>
		/// Picture box to display with the second text message.
		/// </summary>
		public PictureBox MsgPic2;

		/// <summary>
		/// Title label.
		/// </summary>
		public Label    TitleLabel;

		/// <summary>
		/// The label for the second text message.
		/// </summary>
		public Label    MsgLabel2;
		
		/// <summary>
		/// The label for the first text message.
		/// </summary>
		public Label    MsgLabel1;

		/// <summary>
		/// The linked label to display with the first text message.  
		/// </summary>
		public LinkLabel MsgLinkLabel1;

		/// <summary>
		/// The linked label to display with the second text message.
		/// </summary>
		public LinkLabel MsgLinkLabel2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		/// <summary>
		/// FormStrings for localization.
		/// </summary>
		private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Culture Information for localization.
		/// </summary>
		private CultureInfo ci = new CultureInfo(Branding.Instance.Language,false);

		/// <summary>
		/// Constructor - Initialization of the controls.
		/// </summary>
		public SummaryAlertForm()
		{
			if (base.IsDisposed)
			{
				throw new ObjectDisposedException("Object Disposed");
			}
			
			// The UI culture is set on the calling thread before InitializeComponent so that
			// ApplyResources loads the localized texts and layout for the branded language. The
			// change stays on that thread after the constructor returns.
			Thread.CurrentThread.CurrentUICulture = ci;

			InitializeComponent();

			DoBranding();
			// This runs after InitializeComponent and DoBranding so that it uses the form's final
			// Width and Height.
			UpdateLocation();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!base.IsDisposed)
			{
				try
				{
					if (disposing)
					{
						if (components != null)
						{
							components.Dispose();
						}
					}
				}
				finally
				{
					// Errors from base.Dispose are logged and swallowed so disposal never throws.
					try
					{
						base.Dispose(disposing);
					}
					catch (Exception e)
					{
						DBG.ERROR("### DesktopAlertForm::Dispose() - " + e.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Brand the form.
		/// </summary>
		private void DoBranding()
		{
			Branding branding = Branding.Instance;

			branding.SetFont(this);
			branding.SetWindowName(this, Branding.NameType.NAKED);
			branding.SetWindowIcon(this);
			
			// Text colors change only when the background was branded. Otherwise the designer's
			// black text on white is kept.
			bool brandSuccess = branding.SetWindowBackground(this);
			if (brandSuccess)
			{
				branding.SetRegularTextColor(TitleLabel);
				branding.SetRegularTextColor(MsgLabel1);
				branding.SetRegularTextColor(MsgLabel2);
			}
			// Only the first link gets the branded color. The second link keeps the red set in the
			// designer.
			branding.SetLinkColor(MsgLinkLabel1, Branding.ColorType.HYPERLINK_BLUE);
		}

		/// <summary>
		/// Position the Form.
		/// </summary>
		private void UpdateLocation()
		{
			// Position the Form in the lower-right corner.
			Rectangle rect = Screen.GetWorkingArea(Cursor.Position);
			// The work area is that of the screen under the mouse cursor. For example, a work area
			// of 1920x1040 and a 300x150 form give a location of (1620, 890).
			SetDesktopLocation(rect.Right - Width, rect.Bottom - Height);
		}

		/// <summary>
		/// Very simple method to display the form.
		/// </summary>
		public void Display()
		{
			// The designer sets Opacity to 0, so the form stays invisible after Show until the
			// fade raises it.
			Show();
			FadeIn();
		}

		/// <summary>
		/// Display the form, either fading it in or keeping it shown.
		/// </summary>
		public void Display(bool fade)
		{
			Show();
			if (fade)
			{
				this.FadeIn();
				return;
			}
			this.Persist();
		}

		#region Message and Link Label Methods
		/// <summary>
		/// Set the text for the desired label.
		/// </summary>
		public void SetMsg(Label label, string msg, Image msgPic)
		{
			label.Text = msg;
			// A null or empty message hides the label.
			if (label.Text == null || label.Text == String.Empty)
			{
				label.Visible = false;
			}
			else
			{
				label.Visible = true;
			}

			// A null picture leaves the current image in place. Labels other than MsgLabel1 and
			// MsgLabel2 never get a picture.
			if (msgPic != null)
			{
				PictureBox pic = null;

				if (label == MsgLabel1)
				{
					pic = MsgPic1;
				}
				else if (label == MsgLabel2)
				{
					pic = MsgPic2;
				}

				if (pic != null)
				{
					pic.Image = null;
					pic.Image = msgPic;
				}
			}
		}
		
		/// <summary>
		/// Set the text for desired linked label.
		/// </summary>
		public void SetMsgLink(LinkLabel link, string msg, int linkStart, int length)
		{
			link.Text = msg;
            
			if (link.Text == null || link.Text == String.Empty)
			{
				link.Visible = false;
			}
			else
			{
				// A negative length means the full message length.
				if (length < 0) 
				{
					length = msg.Length;
				}
				// A negative start links the whole text. For example, start 6 and length 4 on
				// "Click here now" links only "here".
				if (linkStart > - 1)
				{
					link.LinkArea = new LinkArea(linkStart, length);
				}
				else
				{
					link.LinkArea = new LinkArea(0, link.Text.Length);
				}
				link.Visible = true;
			}
		}
		
		/// <summary>
		/// Link Clicked - Close the popup, if it is still open, and invoke the event.
		/// </summary>
		private void mMsgLinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The form is hidden, not closed, before listeners run.
			Hide();

			if (dummy != null)
			{
				dummy(sender, Link1Type);               
			}
		}

		/// <summary>
		/// Link Clicked - Close the popup, if it is still open, and invoke the event.
		/// </summary>
		private void mMsgLinkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Hide();

			if (dummy != null)
			{
				dummy(sender, Link2Type);
			}
		}
		#endregion
       
        #region DesignerVariables
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryAlertForm));
            this.MsgLabel1 = new System.Windows.Forms.Label();
            this.MsgLinkLabel1 = new System.Windows.Forms.LinkLabel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.MsgLinkLabel2 = new System.Windows.Forms.LinkLabel();
            this.PicBox = new System.Windows.Forms.PictureBox();
            this.MsgPic1 = new System.Windows.Forms.PictureBox();
            this.MsgPic2 = new System.Windows.Forms.PictureBox();
            this.MsgLabel2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MsgPic1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MsgPic2)).BeginInit();
            this.SuspendLayout();
            // 
            // MsgLabel1
            // 
            resources.ApplyResources(this.MsgLabel1, "MsgLabel1");
            this.MsgLabel1.Name = "MsgLabel1";
            // 
            // MsgLinkLabel1
            // 
            resources.ApplyResources(this.MsgLinkLabel1, "MsgLinkLabel1");
            this.MsgLinkLabel1.Name = "MsgLinkLabel1";
            this.MsgLinkLabel1.TabStop = true;
            this.MsgLinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mMsgLinkLabel1_LinkClicked);
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // MsgLinkLabel2
            // 
            resources.ApplyResources(this.MsgLinkLabel2, "MsgLinkLabel2");
            this.MsgLinkLabel2.ForeColor = System.Drawing.Color.Red;
            this.MsgLinkLabel2.LinkColor = System.Drawing.Color.Red;
            this.MsgLinkLabel2.Name = "MsgLinkLabel2";
            this.MsgLinkLabel2.TabStop = true;
            this.MsgLinkLabel2.VisitedLinkColor = System.Drawing.Color.Red;
            this.MsgLinkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mMsgLinkLabel2_LinkClicked);
            // 
            // PicBox
            // 
            resources.ApplyResources(this.PicBox, "PicBox");
            this.PicBox.Name = "PicBox";
            this.PicBox.TabStop = false;
            // 
            // MsgPic1
            // 
            resources.ApplyResources(this.MsgPic1, "MsgPic1");
            this.MsgPic1.Name = "MsgPic1";
            this.MsgPic1.TabStop = false;
            // 
            // MsgPic2
            // 
            resources.ApplyResources(this.MsgPic2, "MsgPic2");
            this.MsgPic2.Name = "MsgPic2";
            this.MsgPic2.TabStop = false;
            // 
            // MsgLabel2
            // 
            resources.ApplyResources(this.MsgLabel2, "MsgLabel2");
            this.MsgLabel2.Name = "MsgLabel2";
            // 
            // SummaryAlertForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.MsgPic2);
            this.Controls.Add(this.MsgLabel2);
            this.Controls.Add(this.MsgPic1);
            this.Controls.Add(this.PicBox);
            this.Controls.Add(this.MsgLinkLabel2);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.MsgLinkLabel1);
            this.Controls.Add(this.MsgLabel1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SummaryAlertForm";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MsgPic1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MsgPic2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
