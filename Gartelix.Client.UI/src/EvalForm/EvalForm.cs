/*
 * Presents the evaluation screen, which shows the remaining trial time, branded text, and buttons
 * to buy, enter a key, detect a drive or continue. The constructor sets the UI culture, builds the
 * controls, fills placeholders in the designer texts with the branded product and manufacturer
 * names, and writes the remaining-time banner. The buttons do no work themselves. Each one raises
 * OnEvalFormAction with an EvalFormAction value; every button except the center one closes the
 * form only if the handler returns true. After construction, callers can replace label texts,
 * change font sizes or collapse the detect row through the public setters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Gartelix.Client.UI.EvalForm
{
	/// <summary>
	/// Summary description for EvalForm.
	/// </summary>
	public class EvalForm : System.Windows.Forms.Form
	{
		public enum ButtonType { UseFreeTial, ExpiredTrial, EnterProductKey, BuyNow };

		/// <summary>
		/// Handlers return a bool. With several subscribers, the invocation returns only the last
		/// handler's value, and that value decides whether the form closes.
		/// </summary>
		public event EvalFormActionHandler OnEvalFormAction;
		
		private string mProductName;
		private string mCompany;
		private ButtonType mCenterButtonType = ButtonType.UseFreeTial;
		private System.Windows.Forms.Label mThankYouLabel;
		private System.Windows.Forms.Label mNoticeDisplayLabel;
		private System.Windows.Forms.Label mEvaluationVersionLabel;

		/// <summary>
		/// Field initializers run before the constructor body, so this culture is ready when the
		/// constructor assigns it to the thread.
		/// </summary>
		private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(Tanagra.Utility.Branding.Instance.Language, false);
		/// <summary>
		/// Base name for the Day, Days and evaluation-period strings used by SetExpiredPeriod.
		/// </summary>
		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

		// BUTTONS
		private Tanagra.Utility.CustomButton mBuyNowBtn;
		private Tanagra.Utility.CustomButton mEnterSerialBtn;
		private System.Windows.Forms.PictureBox mLogoPic;
		private System.Windows.Forms.Label mBuyNowOrUseTrialLabel;
		private System.Windows.Forms.Label mEnterProductKeyLabel;
		private Tanagra.Utility.CustomButton mCenterBtn;
		private Tanagra.Utility.CustomButton mDetectDriveButton;
		private System.Windows.Forms.Label mAutoDetectLabel;
		private System.ComponentModel.Container components = null;

		public ButtonType CenterButtonType
		{
			get { return this.mCenterButtonType; }
			set { this.mCenterButtonType = value; }
		}

		public EvalForm()
		{
			//
			// Required for Windows Form Designer support
			//
			System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            // This call must follow the culture switch so that ComponentResourceManager loads the
            // designer texts for the branding language.
            InitializeComponent();

			// OEM stuffs
            DoBranding();

			// Writes the banner text after DoBranding has possibly recolored the banner, replacing
			// whatever text the designer gave it.
			SetExpiredPeriod();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void DoBranding()
        {
            Tanagra.Utility.Branding branding = Tanagra.Utility.Branding.Instance;

            // set windows font
            branding.SetFont(this);

            branding.SetWindowIcon(this);

            bool useDefaultColors = branding.SetWindowBackground(this);
            if (useDefaultColors)
            {
                branding.SetRegularTextColor(mThankYouLabel);
                branding.SetRegularTextColor(mAutoDetectLabel);
                branding.SetRegularTextColor(mEnterProductKeyLabel);
                branding.SetRegularTextColor(mBuyNowOrUseTrialLabel);
            }
            // set Images
            branding.SetImage(mLogoPic);

            mProductName = branding.GetName(Tanagra.Utility.Branding.NameType.ProductName);
            // Designer texts act as format strings here: {0} receives the product name, and for
            // the detect label {1} receives the manufacturer name. Formatting happens once, so a
            // later Set*Label call replaces the text outright rather than reformatting it.
            this.Text = String.Format(this.Text, mProductName);
            this.mThankYouLabel.Text = String.Format(this.mThankYouLabel.Text, mProductName);
            this.mBuyNowOrUseTrialLabel.Text = String.Format(mBuyNowOrUseTrialLabel.Text, mProductName);
            mCompany = branding.GetName(Tanagra.Utility.Branding.NameType.DetectProductByManufacturer);
            mAutoDetectLabel.Text = String.Format(mAutoDetectLabel.Text, mProductName, mCompany);
            mDetectDriveButton.Text = String.Format(mDetectDriveButton.Text, mCompany);
            mEnterProductKeyLabel.Text = String.Format(mEnterProductKeyLabel.Text, mCompany);

            // A non-empty branded activation label replaces the key label text formatted just
            // above. An empty one causes that text to be formatted again with the product name.
            string brandedLabel = branding.GetValue(Tanagra.Utility.Branding.TextType.ActivationLabel);
            if (brandedLabel == String.Empty)
            {
                // format the product name
                brandedLabel = String.Format(mEnterProductKeyLabel.Text, mProductName);
            }
            mEnterProductKeyLabel.Text = brandedLabel;

            // branded buttons: set the style to branded before branded color (or images)
            bool useCustomBackColor = branding.SetBackColor(this.mEvaluationVersionLabel, Tanagra.Utility.Branding.ColorType.hilightBackColor);
            // The banner's text color is branded only when a custom highlight back color was
            // applied.
            if (useCustomBackColor)
            {
                branding.SetTextColor(this.mEvaluationVersionLabel, Tanagra.Utility.Branding.ColorType.hilightForeColor);
            }

            mBuyNowBtn.SetButtonStyle(Tanagra.Utility.CustomButton.ButtonStyle.ThreeImage);
            mEnterSerialBtn.SetButtonStyle(Tanagra.Utility.CustomButton.ButtonStyle.ThreeImage);
            mDetectDriveButton.SetButtonStyle(Tanagra.Utility.CustomButton.ButtonStyle.ThreeImage);
            mCenterBtn.SetButtonStyle(Tanagra.Utility.CustomButton.ButtonStyle.ThreeImage);

            // Show shield icon on Vista Detect Button
            Tanagra.Utility.OSVersion.OSType osType = Tanagra.Utility.OSVersion.GetOSVersion();
            if (osType == Tanagra.Utility.OSVersion.OSType.Vista)
            {
                mDetectDriveButton.ShieldIcon = true;
            }

            // Do not display notice for this OEM
            string oem = Tanagra.Utility.ConfigManager.Instance.GetSettingStr(Tanagra.Utility.ConfigManager.ConfigFile.UserSetting, "ProductInfo", "OEM", "");
            // ToLower makes the OEM comparison case-insensitive. A missing setting defaults to an
            // empty string, which leaves the notice visible.
            if(oem.ToLower().Equals("wd"))
            {
                mNoticeDisplayLabel.Visible = false;
            }
        }

		private void EvalForm_Shown(object sender, System.EventArgs e)
		{
			this.Activate();
			this.Show();
			//Note: this method is used to bring focus to the EvalForm.
			TopMost = true;                                
			TopMost = false;
			Tanagra.Interop.User32.SetForegroundWindow(this.Handle.ToInt32());
		}

		private void mBuyNowBtn_Click(object sender, System.EventArgs e)
		{
			// The && short-circuits, so with no subscribers no handler runs and the form stays
			// open.
			if (OnEvalFormAction != null && OnEvalFormAction(sender, EvalFormAction.BUYNOW))
			{
				this.Close();
			}
		}

		private void mCenterBtn_Click(object sender, System.EventArgs e)
		{
			if (OnEvalFormAction != null)
			{
				// Unlike the other buttons, the handler's result is ignored and the form closes
				// either way. This button is also the AcceptButton, so pressing Enter takes this
				// path.
				OnEvalFormAction(sender, EvalFormAction.SHOWMAIN);
			}
			this.Close();
		}

		private void mEnterSerialBtn_Click(object sender, System.EventArgs e)
		{
			if (OnEvalFormAction != null)
			{
				// The form stays open when the handler returns false or when there are no
				// subscribers.
				if (OnEvalFormAction(sender, EvalFormAction.ENTERSERIAL))
				{
					this.Close();
				}
			}
		}

		private void mDetectDriveButton_Click(object sender, System.EventArgs e)
		{
			if (OnEvalFormAction != null)
			{
				// This follows the same close-only-on-true rule as the serial and buy buttons.
				if (OnEvalFormAction(sender, EvalFormAction.DETECTDRIVE))
				{
					this.Close();
				}
			}
		}
		
		/// <summary>
		/// Replaces the text entirely, dropping the branded format result. The font becomes 9 or 14
		/// points and keeps its family and style.
		/// </summary>
		public void SetDetectLabel(string text, bool largeFont)
		{
			this.mAutoDetectLabel.Text = text;
			
			float fontSize = 9F;
			if (largeFont)
			{
				fontSize = 14F;
			}
			
			this.mAutoDetectLabel.Font = new System.Drawing.Font(
				mAutoDetectLabel.Font.Name,
				fontSize, 
				mAutoDetectLabel.Font.Style);
		}
		
		/// <summary>
		/// Targets the product-key label, while SetLabel2 targets the buy-or-trial label; both use
		/// the same 9 or 14 point rule.
		/// </summary>
		public void SetLabel1(string text, bool largeFont)
		{
			this.mEnterProductKeyLabel.Text = text;
			
			float fontSize = 9F;
			if (largeFont)
			{
				fontSize = 14F;
			}
			this.mEnterProductKeyLabel.Font = new System.Drawing.Font(
				this.mEnterProductKeyLabel.Font.Name, 
				fontSize, 
				this.mEnterProductKeyLabel.Font.Style);
		}
		
		public void SetLabel2(string text, bool largeFont)
		{
			this.mBuyNowOrUseTrialLabel.Text = text;
			
			float fontSize = 9F;
			if (largeFont)
			{
				fontSize = 14F;
			}
			this.mBuyNowOrUseTrialLabel.Font = new System.Drawing.Font(
				this.mBuyNowOrUseTrialLabel.Font.Name, 
				fontSize, 
				this.mBuyNowOrUseTrialLabel.Font.Style);
		}
		
		/// <summary>
		/// Replaces the product-name text formatted in DoBranding.
		/// </summary>
		public void SetThankYouLabel(string text)
		{
			this.mThankYouLabel.Text = text;
		}
		
		/// <summary>
		/// Hides the detect label and button and closes the gap they leave. The offset is the
		/// vertical distance from the detect label to the key label; with Y values of 120 and 60 it
		/// is 60, so each lower control moves up 60 and the form loses 60 in height. A second call
		/// finds both labels at the same Y, computes 0 and changes nothing.
		/// </summary>
		public void HideAutoDetect()
		{
			//these are the lablels and buttons with more "padding" at the top
			this.mAutoDetectLabel.Visible = this.mDetectDriveButton.Visible = false;
			
			//these need to be moved up
			int moveUpOffset =  mEnterProductKeyLabel.Location.Y - this.mAutoDetectLabel.Location.Y;
			// Every control below the detect row is shifted here; a control left out would keep
			// its old position and sit out of line with the rest.
			this.mEnterProductKeyLabel.Location = 
				new System.Drawing.Point(this.mEnterProductKeyLabel.Location.X, this.mEnterProductKeyLabel.Location.Y - moveUpOffset);
			this.mEnterSerialBtn.Location = 
				new System.Drawing.Point(this.mEnterSerialBtn.Location.X, this.mEnterSerialBtn.Location.Y - moveUpOffset);
			this.mBuyNowOrUseTrialLabel.Location = 
				new System.Drawing.Point(this.mBuyNowOrUseTrialLabel.Location.X, this.mBuyNowOrUseTrialLabel.Location.Y - moveUpOffset);
			this.mBuyNowBtn.Location = 
				new System.Drawing.Point(this.mBuyNowBtn.Location.X, this.mBuyNowBtn.Location.Y - moveUpOffset);
			this.mCenterBtn.Location = 
				new System.Drawing.Point(this.mCenterBtn.Location.X, this.mCenterBtn.Location.Y - moveUpOffset);
			this.mEvaluationVersionLabel.Location = 
				new System.Drawing.Point(this.mEvaluationVersionLabel.Location.X, this.mEvaluationVersionLabel.Location.Y - moveUpOffset);
			this.mNoticeDisplayLabel.Location = 
				new System.Drawing.Point(this.mNoticeDisplayLabel.Location.X, this.mNoticeDisplayLabel.Location.Y - moveUpOffset);
			//finally, shrink the form
			this.Height -= moveUpOffset;
		}
		
		/// <summary>
		/// Only the text changes; a click still raises SHOWMAIN and closes the form.
		/// </summary>
		public void SetCenterButton(string text)
		{
			//this sets the text on the button, nothing else since we can reuse the center button for any top level UI action
			this.mCenterBtn.Text = text;
		}

        private void SetExpiredPeriod()
        {
            // TimeSpan.Days truncates toward zero, so 1 day 23 hours counts as 1 day and 20 hours
            // counts as 0.
            TimeSpan expiredPeriod = Tanagra.Utility.TimeBomb.RemainingTime();
            int remainingDays = expiredPeriod.Days;
            // Negative remaining time is clamped to 0, so the log line below reports 0 rather than
            // a negative count.
            if (remainingDays < 0) 
            {
                remainingDays = 0;
            }
            // Expired() is checked as well, so the expired message can appear even while whole
            // days remain.
            if (remainingDays == 0 || Tanagra.Utility.TimeBomb.Expired())
            {
                this.mEvaluationVersionLabel.Text = String.Format(resourcesFormStrings.GetString("EvaluationPeriodExpired.Text"));
            }
            else
            {
                // remainingDays is at least 1 here, so a value below 2 means exactly one day and
                // picks the singular word. For 5 days, 5 and the Days text are passed as the first
                // and second format arguments.
                string daysStr = (remainingDays < 2) ? resourcesFormStrings.GetString("Day.Text") : resourcesFormStrings.GetString("Days.Text");
                this.mEvaluationVersionLabel.Text = String.Format(resourcesFormStrings.GetString("EvaluationPeriodRemaining.Text"), remainingDays, daysStr);
            }
            Tanagra.Utility.DBG.INFO("EvalForm::SetExpiredPeriod() - " + remainingDays + " days remaining");
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvalForm));
			this.mThankYouLabel = new System.Windows.Forms.Label();
			this.mEnterProductKeyLabel = new System.Windows.Forms.Label();
			this.mBuyNowOrUseTrialLabel = new System.Windows.Forms.Label();
			this.mNoticeDisplayLabel = new System.Windows.Forms.Label();
			this.mEvaluationVersionLabel = new System.Windows.Forms.Label();
			this.mBuyNowBtn = new Tanagra.Utility.CustomButton();
			this.mEnterSerialBtn = new Tanagra.Utility.CustomButton();
			this.mLogoPic = new System.Windows.Forms.PictureBox();
			this.mCenterBtn = new Tanagra.Utility.CustomButton();
			this.mDetectDriveButton = new Tanagra.Utility.CustomButton();
			this.mAutoDetectLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
			this.SuspendLayout();
			// 
			// mThankYouLabel
			// 
			this.mThankYouLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mThankYouLabel, "mThankYouLabel");
			this.mThankYouLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.mThankYouLabel.Name = "mThankYouLabel";
			// 
			// mEnterProductKeyLabel
			// 
			this.mEnterProductKeyLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mEnterProductKeyLabel, "mEnterProductKeyLabel");
			this.mEnterProductKeyLabel.Name = "mEnterProductKeyLabel";
			// 
			// mBuyNowOrUseTrialLabel
			// 
			this.mBuyNowOrUseTrialLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mBuyNowOrUseTrialLabel, "mBuyNowOrUseTrialLabel");
			this.mBuyNowOrUseTrialLabel.Name = "mBuyNowOrUseTrialLabel";
			// 
			// mNoticeDisplayLabel
			// 
			this.mNoticeDisplayLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mNoticeDisplayLabel, "mNoticeDisplayLabel");
			this.mNoticeDisplayLabel.ForeColor = System.Drawing.SystemColors.GrayText;
			this.mNoticeDisplayLabel.Name = "mNoticeDisplayLabel";
			// 
			// mEvaluationVersionLabel
			// 
			this.mEvaluationVersionLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(80)), ((System.Byte)(204)), ((System.Byte)(0)));
			resources.ApplyResources(this.mEvaluationVersionLabel, "mEvaluationVersionLabel");
			this.mEvaluationVersionLabel.ForeColor = System.Drawing.Color.White;
			this.mEvaluationVersionLabel.Name = "mEvaluationVersionLabel";
			// 
			// mBuyNowBtn
			// 
			this.mBuyNowBtn.BackColor = System.Drawing.Color.Transparent;
			this.mBuyNowBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mBuyNowBtn.ClickImage")));
			this.mBuyNowBtn.CornerRadius = 0;
			this.mBuyNowBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mBuyNowBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mBuyNowBtn.DisableImage")));
			resources.ApplyResources(this.mBuyNowBtn, "mBuyNowBtn");
			this.mBuyNowBtn.ForeColor = System.Drawing.Color.Black;
			this.mBuyNowBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mBuyNowBtn.HoverImage")));
			this.mBuyNowBtn.Name = "mBuyNowBtn";
			this.mBuyNowBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mBuyNowBtn.NormalImage")));
			this.mBuyNowBtn.ShieldIcon = false;
			this.mBuyNowBtn.Click += new System.EventHandler(this.mBuyNowBtn_Click);
			// 
			// mEnterSerialBtn
			// 
			this.mEnterSerialBtn.BackColor = System.Drawing.Color.Transparent;
			this.mEnterSerialBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mEnterSerialBtn.ClickImage")));
			this.mEnterSerialBtn.CornerRadius = 0;
			this.mEnterSerialBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mEnterSerialBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mEnterSerialBtn.DisableImage")));
			resources.ApplyResources(this.mEnterSerialBtn, "mEnterSerialBtn");
			this.mEnterSerialBtn.ForeColor = System.Drawing.Color.Black;
			this.mEnterSerialBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mEnterSerialBtn.HoverImage")));
			this.mEnterSerialBtn.Name = "mEnterSerialBtn";
			this.mEnterSerialBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mEnterSerialBtn.NormalImage")));
			this.mEnterSerialBtn.ShieldIcon = false;
			this.mEnterSerialBtn.Click += new System.EventHandler(this.mEnterSerialBtn_Click);
			// 
			// mLogoPic
			// 
			this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLogoPic, "mLogoPic");
			this.mLogoPic.Name = "mLogoPic";
			this.mLogoPic.TabStop = false;
			// 
			// mCenterBtn
			// 
			this.mCenterBtn.BackColor = System.Drawing.Color.Transparent;
			this.mCenterBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCenterBtn.ClickImage")));
			this.mCenterBtn.CornerRadius = 0;
			this.mCenterBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mCenterBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCenterBtn.DisableImage")));
			resources.ApplyResources(this.mCenterBtn, "mCenterBtn");
			this.mCenterBtn.ForeColor = System.Drawing.Color.Black;
			this.mCenterBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCenterBtn.HoverImage")));
			this.mCenterBtn.Name = "mCenterBtn";
			this.mCenterBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCenterBtn.NormalImage")));
			this.mCenterBtn.ShieldIcon = false;
			this.mCenterBtn.Text = null;
			this.mCenterBtn.Click += new System.EventHandler(this.mCenterBtn_Click);
			// 
			// mDetectDriveButton
			// 
			this.mDetectDriveButton.BackColor = System.Drawing.Color.Transparent;
			this.mDetectDriveButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mDetectDriveButton.ClickImage")));
			this.mDetectDriveButton.CornerRadius = 0;
			this.mDetectDriveButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mDetectDriveButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mDetectDriveButton.DisableImage")));
			resources.ApplyResources(this.mDetectDriveButton, "mDetectDriveButton");
			this.mDetectDriveButton.ForeColor = System.Drawing.Color.Black;
			this.mDetectDriveButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mDetectDriveButton.HoverImage")));
			this.mDetectDriveButton.Name = "mDetectDriveButton";
			this.mDetectDriveButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mDetectDriveButton.NormalImage")));
			this.mDetectDriveButton.ShieldIcon = true;
			this.mDetectDriveButton.Click += new System.EventHandler(this.mDetectDriveButton_Click);
			// 
			// mAutoDetectLabel
			// 
			this.mAutoDetectLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mAutoDetectLabel, "mAutoDetectLabel");
			this.mAutoDetectLabel.Name = "mAutoDetectLabel";
			// 
			// EvalForm
			// 
			this.AcceptButton = this.mCenterBtn;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.mAutoDetectLabel);
			this.Controls.Add(this.mDetectDriveButton);
			this.Controls.Add(this.mCenterBtn);
			this.Controls.Add(this.mLogoPic);
			this.Controls.Add(this.mEnterSerialBtn);
			this.Controls.Add(this.mBuyNowBtn);
			this.Controls.Add(this.mEvaluationVersionLabel);
			this.Controls.Add(this.mNoticeDisplayLabel);
			this.Controls.Add(this.mBuyNowOrUseTrialLabel);
			this.Controls.Add(this.mEnterProductKeyLabel);
			this.Controls.Add(this.mThankYouLabel);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EvalForm";
			this.Shown += new System.EventHandler(this.EvalForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
