/*
 * Shows a topmost notice near the bottom-right corner of the screen that files are not protected,
 * with one button and three links. The constructor sets the thread's UI culture from ci before
 * InitializeComponent, so the resources load in the branding language. It then fills in the file
 * count, shows or hides the offer link, applies branding, places the form and sets its lifetime.
 * Display puts the form on screen. Each choice hides the form, reports a ButtonType to
 * OnExpireAlertAction subscribers with the form as sender, and then closes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Alerts
{
	/// <summary>
	/// Summary description for ExpireAlertForm.
	/// </summary>
	public class ExpireAlertForm : FadingForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private Label mDesc;
        private CustomButton mMoreInfoButton;
        private LinkLabel mRemindLaterLinkLabel;
        private Label mBoldLabel;
        private LinkLabel mOfferLinkLabel;
        private Label mDesc2;
        private LinkLabel mDontShowLinkLabel;
        private PictureBox mLogoPic;
        /// <summary>
        /// Stays null until something subscribes. Every click handler checks for null, so a choice
        /// with no subscriber still hides and closes the form.
        /// </summary>
        private ExpireAlertActionHandler mExpireAlertAction = null;

        /// <summary>
        /// Looked up by name with GetString, which uses the thread's current UI culture. Here it
        /// only supplies FilesNotProtected.Text when the file count is not positive.
        /// </summary>
        private System.Resources.ResourceManager resourcesFormStrings = 
           new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", 
           Assembly.GetExecutingAssembly());

        /// <summary>
        /// Built as a field initializer, so it uses the branding language current when the instance
        /// is created, before the constructor body runs.
        /// </summary>
        private System.Globalization.CultureInfo ci =
           new System.Globalization.CultureInfo(
              Branding.Instance.Language, false);

        /// <summary>
        /// Values reported to OnExpireAlertAction subscribers. BuyNow is 0 and the rest follow as
        /// 1, 2 and 3.
        /// </summary>
        public enum ButtonType
        {
            BuyNow = 0,
            ShowEvalForm,
            RemindLater,
            DoNotShow,
            /// <summary>
            /// Names the monitor shell handles for the values above.
            /// </summary>
            PURCHASE = BuyNow, EVAL = ShowEvalForm, CLOSE = RemindLater, DONTSHOW = DoNotShow
        };

        public event ExpireAlertActionHandler OnExpireAlertAction
        {
            add { mExpireAlertAction += value; }
            remove { mExpireAlertAction -= value; }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(ExpireAlertForm));

            ////
            //// UI stuff
            ////
            this.mDesc = new System.Windows.Forms.Label();
            this.mLogoPic = new System.Windows.Forms.PictureBox();
            this.mMoreInfoButton = new Tanagra.Utility.CustomButton();
            this.mRemindLaterLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mOfferLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mDesc2 = new System.Windows.Forms.Label();
            this.mDontShowLinkLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
            this.SuspendLayout();
            // 
            // mDesc
            // 
            this.mDesc.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mDesc, "mDesc");
            this.mDesc.ForeColor = System.Drawing.Color.Red;
            this.mDesc.Name = "mDesc";
            // 
            // mLogoPic
            // 
            this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mLogoPic, "mLogoPic");
            this.mLogoPic.Name = "mLogoPic";
            this.mLogoPic.TabStop = false;
            // 
            // mMoreInfoButton
            // 
            this.mMoreInfoButton.BackColor = System.Drawing.Color.Transparent;
            this.mMoreInfoButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mMoreInfoButton.ClickImage")));
            this.mMoreInfoButton.CornerRadius = 0;
            this.mMoreInfoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mMoreInfoButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mMoreInfoButton.DisableImage")));
            resources.ApplyResources(this.mMoreInfoButton, "mMoreInfoButton");
            this.mMoreInfoButton.ForeColor = System.Drawing.Color.Black;
            this.mMoreInfoButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mMoreInfoButton.HoverImage")));
            this.mMoreInfoButton.Name = "mMoreInfoButton";
            this.mMoreInfoButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mMoreInfoButton.NormalImage")));
            this.mMoreInfoButton.ShieldIcon = false;
            this.mMoreInfoButton.Click += new System.EventHandler(this.mMoreInfoButton_Click);
            // 
            // mRemindLaterLinkLabel
            // 
            this.mRemindLaterLinkLabel.ActiveLinkColor = System.Drawing.Color.Black;
            this.mRemindLaterLinkLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mRemindLaterLinkLabel, "mRemindLaterLinkLabel");
            this.mRemindLaterLinkLabel.LinkColor = System.Drawing.Color.Black;
            this.mRemindLaterLinkLabel.Name = "mRemindLaterLinkLabel";
            this.mRemindLaterLinkLabel.TabStop = true;
            this.mRemindLaterLinkLabel.UseCompatibleTextRendering = true;
            this.mRemindLaterLinkLabel.VisitedLinkColor = System.Drawing.Color.Black;
            this.mRemindLaterLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mRemindLaterLinkLabel_LinkClicked);
            // 
            // mBoldLabel
            // 
            this.mBoldLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.ForeColor = System.Drawing.Color.Black;
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // mOfferLinkLabel
            // 
            this.mOfferLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            this.mOfferLinkLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mOfferLinkLabel, "mOfferLinkLabel");
            this.mOfferLinkLabel.ForeColor = System.Drawing.Color.Blue;
            this.mOfferLinkLabel.LinkColor = System.Drawing.Color.Blue;
            this.mOfferLinkLabel.Name = "mOfferLinkLabel";
            this.mOfferLinkLabel.TabStop = true;
            this.mOfferLinkLabel.UseCompatibleTextRendering = true;
            this.mOfferLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            this.mOfferLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mOfferLinkLabel_LinkClicked);
            // 
            // mDesc2
            // 
            this.mDesc2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mDesc2, "mDesc2");
            this.mDesc2.ForeColor = System.Drawing.Color.Black;
            this.mDesc2.Name = "mDesc2";
            // 
            // mDontShowLinkLabel
            // 
            this.mDontShowLinkLabel.ActiveLinkColor = System.Drawing.Color.Black;
            this.mDontShowLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.mDontShowLinkLabel.LinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.mDontShowLinkLabel, "mDontShowLinkLabel");
            this.mDontShowLinkLabel.Name = "mDontShowLinkLabel";
            this.mDontShowLinkLabel.TabStop = true;
            this.mDontShowLinkLabel.UseCompatibleTextRendering = true;
            this.mDontShowLinkLabel.VisitedLinkColor = System.Drawing.Color.Black;
            this.mDontShowLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mDontShowLinkLabel_LinkClicked);
            // 
            // ExpireAlertForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mDontShowLinkLabel);
            this.Controls.Add(this.mDesc2);
            this.Controls.Add(this.mOfferLinkLabel);
            this.Controls.Add(this.mBoldLabel);
            this.Controls.Add(this.mRemindLaterLinkLabel);
            this.Controls.Add(this.mMoreInfoButton);
            this.Controls.Add(this.mLogoPic);
            this.Controls.Add(this.mDesc);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExpireAlertForm";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
            this.ResumeLayout(false);

        }


		/// <summary>
		/// files drives the wording of mDesc, and bOffer decides whether the offer link appears.
		/// The culture set on the next line stays on the calling thread after construction.
		/// </summary>
		public ExpireAlertForm(int files, bool bOffer)
		{
            //Set localized language from main window
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

			InitializeComponent();

            if (files > 0)
            {
                // The resource text for mDesc must hold a {0} placeholder. For example, 12 files
                // fills it with 12. Zero or a negative count uses the generic FilesNotProtected
                // text instead.
                mDesc.Text = string.Format(mDesc.Text, files);
            }
            else
            {
                // This key must exist in Gartelix.Client.UI.FormStrings for the current culture,
                // or mDesc gets no text.
                mDesc.Text = 
                   resourcesFormStrings.GetString("FilesNotProtected.Text");
            }

            // Only a visible offer link can report BuyNow. The other three choices are always
            // shown.
            if (bOffer)
            {
                mOfferLinkLabel.Visible = true;
            }
            else
            {
                mOfferLinkLabel.Visible = false;
            }

            // Formats mDesc2 with the product name, so mDesc2's resource text needs a {0}
            // placeholder. A second call would find none left to fill.
            DoBranding();

			// Placed after InitializeComponent because the corner position depends on the form's
			// resource size.
			UpdateLocation();

            // Set last, after layout and branding. FadingForm reads this as the form's lifetime.
            base.WindowLifetime = 10000;
		}

		/// <summary>
		/// Exceptions from the base dispose are logged rather than rethrown.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### ExpireAlertForm::Dispose() - " + ex);
            }
		}

        /// <summary>
        /// Runs once from the constructor, after InitializeComponent has loaded the resource text
        /// that it formats and recolors.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            b.SetFont(this);

            // Set the window icon
            b.SetWindowIcon(this);


            // Label and link colors are overridden only when a custom background was applied.
            bool bCustom = b.SetWindowBackground(this);
            if (bCustom)
            {
                b.SetRegularTextColor(mBoldLabel);
                b.SetRegularTextColor(mDesc2);
                b.SetLinkColor(mRemindLaterLinkLabel, Branding.ColorType.TextLinkColor);
                b.SetLinkColor(mDontShowLinkLabel, Branding.ColorType.TextLinkColor);
                b.SetLinkColor(mOfferLinkLabel, Branding.ColorType.TextLinkColor);
            }

            // Set the title bar of the alerts window
            string pn = b.GetName(Branding.NameType.ProductName);
            // The title bar always gets the plain product name, whatever the product type.
            Text = pn;

            // Insert the product name into the description
            mDesc2.Text = string.Format(mDesc2.Text, pn);

            // Set the logo image of the alerts window
            b.SetImage(mLogoPic);

            // Styles the more-info button. Clicking it reports ShowEvalForm, not BuyNow.
            mMoreInfoButton.SetButtonStyle(CustomButton.ButtonStyle.ButtonStyleSystemOK);
        }

		/// <summary>
		/// The form's bottom-right corner is aligned with the working area of the screen under the
		/// cursor. For example, a working area ending at 1920 by 1040 and a 400 by 200 form put the
		/// form at (1520, 840).
		/// </summary>
		private void UpdateLocation()
		{
			Rectangle WorkingArea = Screen.GetWorkingArea( Cursor.Position );
			SetDesktopLocation( WorkingArea.Right - Width,
			   WorkingArea.Bottom - Height );
		}

		/// <summary>
		/// The designer sets Opacity to 0, so Show alone would leave the form fully transparent.
		/// </summary>
		public void Display()
		{
			Show();
            Persist();
		}

        /// <summary>
        /// Passing false behaves like Display().
        /// </summary>
        public void Display(bool fade)
        {
            Show();
            // True fades the form in through FadingForm. False keeps it on screen the way
            // Display() does.
            if (fade)
            {
                FadeIn();
            }
            else
            {
                Persist();
            }
        }

        private void mMoreInfoButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Hidden before the subscriber runs and closed afterwards. If the handler throws,
                // the error is logged, Close is skipped and the form stays hidden.
                Hide();
                if (mExpireAlertAction != null)
                {
                    mExpireAlertAction(this, ButtonType.ShowEvalForm);
                }
                Close();
            }
            catch (Exception ex)
            {
                DBG.ERROR("### ExpireAlertForm::mMoreInfoButton_Click() - " + ex);
            }
        }

        /// <summary>
        /// Reports RemindLater, which the monitor shell knows as CLOSE. Like the button, it logs
        /// any exception from the subscriber and then skips Close.
        /// </summary>
        private void mRemindLaterLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Hide();
                if (mExpireAlertAction != null)
                {
                    mExpireAlertAction(this, ButtonType.RemindLater);
                }
                Close();
            }
            catch (Exception ex)
            {
                DBG.ERROR("### ExpireAlertForm::mRemindLaterButton_Click() - " + ex);
            }
        }

        /// <summary>
        /// Reports DoNotShow, also known as DONTSHOW. This form does not save the choice, so acting
        /// on it is up to the subscriber.
        /// </summary>
        private void mDontShowLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Hide();
                if (mExpireAlertAction != null)
                {
                    mExpireAlertAction(this, ButtonType.DoNotShow);
                }
                Close();
            }
            catch (Exception ex)
            {
                DBG.ERROR("### ExpireAlertForm::mDontShowLinkLabel_LinkClicked() - " + ex);
            }
        }

        /// <summary>
        /// Unlike the other choices, exceptions from this subscriber are not caught and reach the
        /// caller.
        /// </summary>
        private void mOfferLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The same hide, notify and close order as the other choices, but with no try block
            // around it.
            Hide();
            if (mExpireAlertAction != null)
            {
                mExpireAlertAction(this, ButtonType.BuyNow);
            }
            Close();
        }
	}
}
