/*
 * Shows an evaluation prompt that lets the user buy, enter a product key, detect a drive or carry
 * on with the trial. The constructor's order matters: it sets the thread UI culture, builds the
 * designer controls, fills their format placeholders with the branded product and company names,
 * then writes the remaining trial days. Each button click raises OnEvalFormAction with an
 * EvalFormAction value, and the handler's result decides whether Exit raises ExitClicked. The
 * public setters let a host replace label texts, fonts and layout after construction.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;

using Tanagra.Utility;

namespace Gartelix.Client.UI.EvalForm
{ 

    /// <summary>
    /// Summary description for EvalCtrl.
    /// </summary>
    public class EvalCtrl : System.Windows.Forms.UserControl
    {
        public enum ButtonType { UseFreeTial, ExpiredTrial, EnterProductKey, BuyNow };
        /// <summary>
        /// This is static and shared, so every new instance overwrites it with its own Name.
        /// </summary>
        public static string CtrlKey = String.Empty;

        /// <summary>
        /// OnEvalAction event is occured when user clicked a button.\n
        /// Handler returns true if user clicked enter serial button and register registration code succeed, else false.
        /// </summary>
        public event EvalFormActionHandler OnEvalFormAction;
        private ButtonType mCenterButtonType = ButtonType.UseFreeTial;
        /// <summary>
        /// Only stores the value. Nothing in this class reads it to change the center button's text
        /// or action.
        /// </summary>
        public ButtonType CenterButtonType
        {
            get
            {
                return mCenterButtonType;
            }
            set
            {
                mCenterButtonType = value;
            }
        }
        private PictureBox pictureBox1;
        private CustomButton mCenterBtn;
        private CustomButton mEnterSerialBtn;
        private CustomButton mBuyNowBtn;
        private Label mBuyNowOrUseTrialLabel;
        private Label mEnterProductKeyLabel;
        private Label mThankYouLabel;
        private Label mNoticeDisplayLabel;
        private Label mEvaluationVersionLabel;
        private Label mAutoDetectLabel;
        /// <summary>
        /// HideAutoDetect hides this button together with mAutoDetectLabel and moves the controls
        /// below them up into the freed space.
        /// </summary>
        private CustomButton mDetectDriveButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Calling GetString without a culture uses the thread's current UI culture. The
        /// constructor sets that culture to ci, so the expired and remaining-day texts follow the
        /// branded language.
        /// </summary>
        private System.Resources.ResourceManager resourcesFormStrings = 
            new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", 
            Assembly.GetExecutingAssembly());
        /// <summary>
        /// Passing false ignores the user's regional overrides for the branded language.
        /// </summary>
        private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(Branding.Instance.Language, false);

        /// <summary>
        /// Both are cached by DoBranding and used as format arguments for the designer texts.
        /// </summary>
        private string mProductName;
        private string mCompany;
        public EvalCtrl()
        {
            // Sets the UI culture for the whole thread before InitializeComponent, because
            // ApplyResources reads the current UI culture when it loads the designer strings and
            // layout. If this moves after that call, the labels load in the wrong language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // save control key
            CtrlKey = this.Name;

            // do rebranding
            DoBranding();

            // Runs last, after the culture change, and overwrites whatever text the designer gave
            // the evaluation label.
            SetExpiredPeriod();
        }

        /// <summary>
        /// Works on the controls InitializeComponent creates, so it must run after that call;
        /// before it, the label and button fields are still null.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
            mProductName = b.GetName(Branding.NameType.ProductName);
            // The designer texts hold format placeholders that are filled here. This must run
            // once, after InitializeComponent, because a second pass finds no placeholders left.
            this.Text = String.Format(this.Text, mProductName);
            mThankYouLabel.Text = String.Format(mThankYouLabel.Text, mProductName);
            mBuyNowOrUseTrialLabel.Text = String.Format(mBuyNowOrUseTrialLabel.Text, mProductName);
            mCompany = b.GetName(Branding.NameType.Company);
            // The auto-detect label takes the product as {0} and the company as {1}, while the
            // detect button and product key label take only the company as {0}.
            mAutoDetectLabel.Text = String.Format(mAutoDetectLabel.Text, mProductName, mCompany);
            mDetectDriveButton.Text = String.Format(mDetectDriveButton.Text, mCompany);
            mEnterProductKeyLabel.Text = String.Format(mEnterProductKeyLabel.Text, mCompany);

            b.SetBackColor(mEvaluationVersionLabel, Branding.ColorType.Title);
            // If a branded registration text exists, it replaces the label. If the value is empty,
            // the label keeps its own formatted text.
            string text = b.GetValue(Branding.TextType.HowToRegister);
            if (text == String.Empty)
                text = String.Format(mEnterProductKeyLabel.Text, mProductName);
            this.mEnterProductKeyLabel.Text = text;

            // All four buttons get the same Average style, so each button's style here replaces
            // any the designer applied.
            mBuyNowBtn.SetButtonStyle(CustomButton.ButtonStyle.Average);
            mEnterSerialBtn.SetButtonStyle(CustomButton.ButtonStyle.Average);
            mDetectDriveButton.SetButtonStyle(CustomButton.ButtonStyle.Average);
            mCenterBtn.SetButtonStyle(CustomButton.ButtonStyle.Average);

            Tanagra.Utility.OSVersion.OSType os = Tanagra.Utility.OSVersion.GetOSVersion();
            if (os == Tanagra.Utility.OSVersion.OSType.OS_VISTA)
                mDetectDriveButton.ShieldIcon = true;

            string oem = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.UPDATE,
                                                              "ProductInfo",
                                                              "OEM", "");
            // Only this OEM value hides the notice label, and case is ignored. A missing setting
            // comes back as the empty default passed in.
            if (oem.ToLower().Equals("wd"))
                mNoticeDisplayLabel.Visible = false;
        }

        /// <summary>
        /// A true return means the action finished and the prompt can go. If several handlers
        /// subscribe, the delegate call yields only the last handler's return value, so that
        /// handler alone decides whether Exit runs.
        /// </summary>
        private void mBuyNowBtn_Click(object sender, System.EventArgs e)
        {
            // The control closes only when a handler is attached and returns true. With no handler
            // it stays open.
            if (OnEvalFormAction != null && OnEvalFormAction((object)sender, EvalFormAction.BUYNOW))
                Exit();
        }
        /// <summary>
        /// Sends SHOWMAIN, meaning the user carries on into the main program with the trial.
        /// </summary>
        private void mCenterBtn_Click(object sender, System.EventArgs e)
        {
            // The center button always exits, whatever the handler returns.
            if (OnEvalFormAction != null)
                OnEvalFormAction((object)sender, EvalFormAction.SHOWMAIN);
            Exit();
        }
        /// <summary>
        /// Closes only on a true return, which the event's summary ties to a registration code that
        /// was entered and accepted. On false the prompt stays open so the user can try again.
        /// </summary>
        private void mEnterSerialBtn_Click(object sender, System.EventArgs e)
        {
            if (OnEvalFormAction != null && OnEvalFormAction((object)sender, EvalFormAction.ENTERSERIAL))
                Exit();
        }

        /// <summary>
        /// Follows the buy button's rule, with the DETECTDRIVE action.
        /// </summary>
        private void mDetectDriveButton_Click(object sender, System.EventArgs e)
        {
            if (OnEvalFormAction != null && OnEvalFormAction((object)sender, EvalFormAction.DETECTDRIVE))
                Exit();
        }

        public void SetDetectLabel(string text, bool largeFont)
        {
            this.mAutoDetectLabel.Text = text;
            // The size is 9 or 14 points, and the font family and style are kept.
            float fs = 9.0f;
            if (largeFont)
                fs = 14.0f;
            this.mAutoDetectLabel.Font = new Font(mAutoDetectLabel.Font.Name, fs, mAutoDetectLabel.Font.Style);
        }

        /// <summary>
        /// Replaces the product key label's text, including the text DoBranding built. The caller
        /// must pass final text, because no placeholders are filled here. It uses the same 9 or 14
        /// point rule as SetDetectLabel.
        /// </summary>
        public void SetLabel1(string text, bool largeFont)
        {
            this.mEnterProductKeyLabel.Text = text;
            float fs = 9.0f;
            if (largeFont)
                fs = 14.0f;
            this.mEnterProductKeyLabel.Font = new Font(mEnterProductKeyLabel.Font.Name, fs, mEnterProductKeyLabel.Font.Style);
        }

        /// <summary>
        /// Replaces the buy-or-trial label's text and size in the same way, with no formatting.
        /// </summary>
        public void SetLabel2(string text, bool largeFont)
        {
            this.mBuyNowOrUseTrialLabel.Text = text;
            float fs = 9.0f;
            if (largeFont)
                fs = 14.0f;
            this.mBuyNowOrUseTrialLabel.Font = new Font(mBuyNowOrUseTrialLabel.Font.Name, fs, mBuyNowOrUseTrialLabel.Font.Style);
        }

        /// <summary>
        /// Only the text changes here. The font and position stay as the designer set them.
        /// </summary>
        public void SetThankYouLabel(string text)
        {
            this.mThankYouLabel.Text = text;
        }

        public void HideAutoDetect()
        {
            // One chained assignment hides both the label and its button.
            this.mAutoDetectLabel.Visible = mDetectDriveButton.Visible = false;
            // Moves the product key label up into the auto-detect label's slot. The controls below
            // rise by the same offset less 20, 30 or 40 pixels. For example, with an offset of 60
            // the serial button rises 40. Call this once: a second call gets an offset of zero and
            // pushes those controls down.
            int offset = (this.mEnterProductKeyLabel.Location.Y - mAutoDetectLabel.Location.Y);
            this.mEnterProductKeyLabel.Location = new Point(mEnterProductKeyLabel.Location.X, mEnterProductKeyLabel.Location.Y - offset);
            mEnterSerialBtn.Location = new Point(mEnterSerialBtn.Location.X, mEnterSerialBtn.Location.Y - offset + 20);
            mBuyNowOrUseTrialLabel.Location = new Point(mBuyNowOrUseTrialLabel.Location.X, mBuyNowOrUseTrialLabel.Location.Y - offset + 30); ;
            mBuyNowBtn.Location = new Point(mBuyNowBtn.Location.X, mBuyNowBtn.Location.Y - offset + 40); ;
            mCenterBtn.Location = new Point(mCenterBtn.Location.X, mCenterBtn.Location.Y - offset + 40);
        }

        /// <summary>
        /// The designer sets this button's Text to null after applying resources, so this is the
        /// only place in the class that gives it a caption.
        /// </summary>
        public void SetCenterButton(string text)
        {
            mCenterBtn.Text = text;
        }

        /// <summary>
        /// Fills the evaluation banner from TimeBomb. For example, 5 days 3 hours remaining gives
        /// day = 5 and the plural word, and the banner is formatted with 5 and that word. A
        /// negative span becomes 0 and shows the expired text.
        /// </summary>
        private void SetExpiredPeriod()
        {
            int day; 

            // A negative remaining time is clamped to 0. TimeSpan.Days truncates, so 1 day 23
            // hours shows as 1 day.
            TimeSpan ts = TimeBomb.RemainingTime();
            day = ts.Days;
            if (day < 0)
                day = 0;

            string ss;
            // Zero days counts as expired even when TimeBomb.Expired() is false.
            if (day == 0 || Tanagra.Utility.TimeBomb.Expired())
                mEvaluationVersionLabel.Text = String.Format(resourcesFormStrings.GetString("EvaluationPeriodExpired.Text"));
            else
            {
                // Day is at least 1 here, so this picks the singular word only for exactly one
                // day.
                if (day < 2)
                    ss = resourcesFormStrings.GetString("Day.Text");
                else
                    ss = resourcesFormStrings.GetString("Days.Text");
                // The remaining-period resource takes the day count as {0} and the day word as
                // {1}.
                mEvaluationVersionLabel.Text = String.Format(resourcesFormStrings.GetString("EvaluationPeriodRemaining.Text"), day, ss);
            }
            // Logs the clamped count. If Expired() forced the expired text while days remain, this
            // still logs the positive number.
            DBG.INFO("EvalForm::SetExpiredPeriod() - " + day + " days remaining");
        }

        /// <summary>
        /// Exits without raising OnEvalFormAction, so no handler is asked about the action.
        /// </summary>
        private void mButton_Click(object sender, System.EventArgs e)
        {
            Exit();
        }

        /// <summary>
        /// Does nothing when no one subscribes to ExitClicked.
        /// </summary>
        private void Exit()
        {
            if (ExitClicked != null)
                ExitClicked();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer code here never assigns components, so this check finds null and only
            // base.Dispose does any work.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvalCtrl));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.mCenterBtn = new Tanagra.Utility.CustomButton();
            this.mEnterSerialBtn = new Tanagra.Utility.CustomButton();
            this.mBuyNowBtn = new Tanagra.Utility.CustomButton();
            this.mBuyNowOrUseTrialLabel = new System.Windows.Forms.Label();
            this.mEnterProductKeyLabel = new System.Windows.Forms.Label();
            this.mThankYouLabel = new System.Windows.Forms.Label();
            this.mNoticeDisplayLabel = new System.Windows.Forms.Label();
            this.mEvaluationVersionLabel = new System.Windows.Forms.Label();
            this.mAutoDetectLabel = new System.Windows.Forms.Label();
            this.mDetectDriveButton = new Tanagra.Utility.CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = Gartelix.Client.UI.FormStrings.computer_logo;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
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
            // mBuyNowOrUseTrialLabel
            // 
            this.mBuyNowOrUseTrialLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBuyNowOrUseTrialLabel, "mBuyNowOrUseTrialLabel");
            this.mBuyNowOrUseTrialLabel.Name = "mBuyNowOrUseTrialLabel";
            // 
            // mEnterProductKeyLabel
            // 
            this.mEnterProductKeyLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mEnterProductKeyLabel, "mEnterProductKeyLabel");
            this.mEnterProductKeyLabel.Name = "mEnterProductKeyLabel";
            // 
            // mThankYouLabel
            // 
            this.mThankYouLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mThankYouLabel, "mThankYouLabel");
            this.mThankYouLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mThankYouLabel.Name = "mThankYouLabel";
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
            this.mEvaluationVersionLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(204)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.mEvaluationVersionLabel, "mEvaluationVersionLabel");
            this.mEvaluationVersionLabel.ForeColor = System.Drawing.Color.White;
            this.mEvaluationVersionLabel.Name = "mEvaluationVersionLabel";
            // 
            // mAutoDetectLabel
            // 
            this.mAutoDetectLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mAutoDetectLabel, "mAutoDetectLabel");
            this.mAutoDetectLabel.Name = "mAutoDetectLabel";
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
            // EvalCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = Gartelix.Client.UI.FormStrings.swan_freetrial_bg;
            this.Controls.Add(this.mDetectDriveButton);
            this.Controls.Add(this.mAutoDetectLabel);
            this.Controls.Add(this.mEvaluationVersionLabel);
            this.Controls.Add(this.mNoticeDisplayLabel);
            this.Controls.Add(this.mCenterBtn);
            this.Controls.Add(this.mEnterSerialBtn);
            this.Controls.Add(this.mBuyNowBtn);
            this.Controls.Add(this.mBuyNowOrUseTrialLabel);
            this.Controls.Add(this.mEnterProductKeyLabel);
            this.Controls.Add(this.mThankYouLabel);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Name = "EvalCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Exit raises this event, and only after a click that qualifies. The control never hides
        /// or closes itself, so the subscriber has to close it.
        /// </summary>
        public event EvalExitHandler ExitClicked;
    }
}
