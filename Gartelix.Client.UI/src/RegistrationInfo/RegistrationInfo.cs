/*
 * Shows the signed-in user's name, user name, email and storage plan, lets the user edit first and
 * last name and save them to the server, and raises OnRegistrationInfoActionHandler for upgrade,
 * register and name-update actions. The constructor sets the UI culture, builds the controls, then
 * applies branding and fills text placeholders. Load fills the fields from ConfigManager. Shown
 * picks one of three storage layouts and shrinks the form by the height of any rows it hides. The
 * Leave handlers keep trimmed name copies that Save compares with ConfigManager to decide whether
 * a server call is needed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad;
using Tanagra.Utility;
using Tanagra.DataClad.Utility;
using DevComponents.DotNetBar;
using Tanagra.Interop;

namespace Gartelix.Client.UI.RegistrationInfo
{
    public class RegistrationInfo : Office2007Form
    {
        /// <summary>
        /// Subscribers act on PURCHASE, REGISTER and UPDATEONLINENAME. The handler's bool result is
        /// read only for REGISTER, where true closes the form.
        /// </summary>
        public event RegistrationInfoActionHandler OnRegistrationInfoActionHandler;

        /// <summary>
        /// Public so outside code can send validation errors into this form's text boxes through
        /// SetError. It is assigned in the constructor.
        /// </summary>
        public SetErrorDelegate mSetErrorDelegate;

        private IContainer components = null;
        private Label mEmail;
        private GroupBox mStorageInfoGroupBox;
        private LinkLabel mProductKeyLinkLabel;
        private Label mTotalSpaceLabel;
        private Label mInUseLabel;
        private CustomButton mUpgradeBtn;
        private LinkLabel mAccountLinkLabel;
        private ProgressBar mSpaceProgressBar;
        private Label mUsername;
        private CustomButton mCancelBtn;
        private TextBoxEx mFirstNameTextBox;
        private PictureBox mLogoPic;
        private Label mFirstName;
        private TextBoxEx mLastNameTextBox;
        private GroupBox mUserInfoGroupBox;
        private Label mLastName;
        private Label mEmailInfo;
        private CustomButton mSaveBtn;
        private Label mUsernameInfo;
        private Label mNotAuthenticatedLabel;

        /// <summary>
        /// FormStrings lookups use the thread's CurrentUICulture, which the constructor sets to ci.
        /// This supplies the NotFound, account tier, UnlimitedStorage and ClickHereMessage texts.
        /// </summary>
        ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Field initializers run before the constructor body, so ci exists when it is assigned to
        /// the thread. Passing false ignores the user's own regional overrides for this language.
        /// </summary>
        CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        // Set up the sizes of each type of storage
        const UInt64 ONE_GB_IN_BYTES = (UInt64)1 * (UInt64)1024 * (UInt64)1024 * (UInt64)1024;
        /// <summary>
        /// Tier thresholds in binary units: 1,073,741,824 and 5,368,709,120 bytes.
        /// </summary>
        const UInt64 FIVE_GB_IN_BYTES = (UInt64)5 * (UInt64)1024 * (UInt64)1024 * (UInt64)1024;

        /// <summary>
        /// Provider display name from Branding, substituted into the {0} placeholders of the
        /// product-key link and the storage group caption.
        /// </summary>
        string mOnline = string.Empty;

        /// <summary>
        /// Trimmed copies of the name text boxes, refreshed on Load and on each Leave.
        /// mSaveBtn_Click compares them with ConfigManager to decide whether anything changed.
        /// </summary>
        string mFirstNameText = string.Empty;
        string mLastNameText = string.Empty;

        /// <summary>
        /// Read only in the metered-storage branch of Shown. When false, that branch logs the
        /// figures and returns before any layout change or resize.
        /// </summary>
        bool mShowStorageInfo = true;

        public RegistrationInfo(bool showStorageInfo)
        {
            // Set before InitializeComponent so ApplyResources loads the resources localized for
            // ci.
            Thread.CurrentThread.CurrentUICulture = ci;

            InitializeComponent();

            // Must follow InitializeComponent because it rewrites text, colors and styles of
            // controls created there.
            DoBranding();

            mSetErrorDelegate = new SetErrorDelegate(SetError);

            // Only read later by the Shown handler, which fires after construction.
            mShowStorageInfo = showStorageInfo;
        }

        /// <summary>
        /// Custom text and link colors are applied only when SetWindowBackground reports that it
        /// set a background. The placeholders, buttons, progress bar color and link area are set in
        /// every case.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
            b.SetWindowIcon(this);
            b.SetImage(mLogoPic, Branding.ImageType.REGISTRATIONINFO);
            bool result = b.SetWindowBackground(this);
            if (result)
            {
                b.SetRegularTextColor(this.mStorageInfoGroupBox);
                b.SetRegularTextColor(this.mFirstName);
                b.SetRegularTextColor(this.mLastName);
                b.SetRegularTextColor(this.mUsername);
                b.SetRegularTextColor(this.mEmail);
                b.SetRegularTextColor(this.mEmailInfo);
                b.SetRegularTextColor(this.mUserInfoGroupBox);
                b.SetRegularTextColor(this.mInUseLabel);
                b.SetRegularTextColor(this.mTotalSpaceLabel);
                b.SetRegularTextColor(this.mProductKeyLinkLabel);
                b.SetRegularTextColor(mNotAuthenticatedLabel);
                b.SetLinkColor(mAccountLinkLabel, Branding.ColorType.LINK_NORMAL);
                b.SetLinkColor(mProductKeyLinkLabel, Branding.ColorType.LINK_NORMAL);
            }

            mOnline = b.GetName(Branding.ProviderType.MOZY);
            // The title's {0} gets a fixed product name. The product-key link and storage caption
            // get mOnline instead.
            this.Text = string.Format(this.Text, "Gartelix");
            this.mProductKeyLinkLabel.Text = string.Format(this.mProductKeyLinkLabel.Text, mOnline);
            this.mStorageInfoGroupBox.Text = string.Format(this.mStorageInfoGroupBox.Text, mOnline);

            // Uppercases only the first character of the caption after substitution, e.g. "online
            // storage" becomes "Online storage".
            string temp = mStorageInfoGroupBox.Text[0].ToString().ToUpper();
            mStorageInfoGroupBox.Text = temp + mStorageInfoGroupBox.Text.Substring(1);
            mUpgradeBtn.SetButtonStyle(CustomButton.ButtonStyle.BROWSE);
            mCancelBtn.SetButtonStyle(CustomButton.ButtonStyle.OK);
            mSaveBtn.SetButtonStyle(CustomButton.ButtonStyle.OK);

            // Color.Empty means branding gives no progress bar color, so the designer's Red stays.
            Color color = b.GetColor(Branding.ColorType.PROGRESS_BAR);
            if (color != Color.Empty)
            {
                mSpaceProgressBar.ForeColor = color;
            }

            // Runs after mOnline has been substituted, because the link span is found by searching
            // the final text.
            FixLinkArea();
        }

        private void RegistrationInfo_Load(object sender, EventArgs e)
        {
            // The chained assignment gives the text box and the comparison copy the same value, so
            // an untouched dialog shows no difference at Save.
            this.mFirstNameText = this.mFirstNameTextBox.Text = ConfigManager.Instance.FirstName;
            this.mLastNameText = this.mLastNameTextBox.Text = ConfigManager.Instance.LastName;
            this.mUsernameInfo.Text = ConfigManager.Instance.UserName;

            // Only an exactly empty address shows the NotFound text. Any other stored value passes
            // through RemoveDuplicateEmails before display.
            if (ConfigManager.Instance.ClientEmail != string.Empty)
            {
                this.mEmailInfo.Text = ValidateEmail.RemoveDuplicateEmails(ConfigManager.Instance.ClientEmail);
            }
            else
            {
                this.mEmailInfo.Text = resourcesFormStrings.GetString("NotFound.Text");
            }

            string firstlast = string.Format("First name = {0}, Last name = {1}, User name = {2}, Email = {3}", this.mFirstNameTextBox.Text,
                this.mLastNameTextBox.Text, this.mUsernameInfo.Text, this.mEmailInfo.Text);
            DBG.INFO("RegistrationInfo::RegistrationInfo_Load() - " + firstlast);
        }

        /// <summary>
        /// Chooses one of three layouts: unlimited storage, metered storage, or no user name.
        /// height adds up the pixel heights of hidden rows. flipping says whether the product-key
        /// link moves up by that amount.
        /// </summary>
        private void RegistrationInfo_Shown(object sender, EventArgs e)
        {
            int height = 0;
            bool flipping = true;

            if (!string.IsNullOrEmpty(ConfigManager.Instance.UserName))
            {
                string unlimitedStorage = resourcesFormStrings.GetString("UnlimitedStorage.Text");
                string silverAccount = resourcesFormStrings.GetString("SilverAccount.Text");
                string standardAccount = resourcesFormStrings.GetString("StandardAccount.Text");
                string platinumAccount = resourcesFormStrings.GetString("PlatinumAccount.Text");

                // The product-key link is hidden here, so it is not moved. Instead its height
                // joins the bar height in the shrink, and the UnlimitedStorage text takes the
                // bar's place.
                if (ConfigManager.Instance.UnlimitSpace)
                {
                    DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Unlimited online storage");
                    mProductKeyLinkLabel.Visible = false;
                    height = mProductKeyLinkLabel.Size.Height;
                    flipping = false;

                    this.mSpaceProgressBar.Value = 100;
                    this.mSpaceProgressBar.Visible = false;
                    this.mInUseLabel.Visible = false;
                    this.mUpgradeBtn.Visible = false;
                    this.mAccountLinkLabel.Text = platinumAccount;
                    this.mAccountLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
                    this.mTotalSpaceLabel.Visible = true;
                    this.mTotalSpaceLabel.Text = unlimitedStorage;
                    this.mTotalSpaceLabel.Location = mSpaceProgressBar.Location;
                    this.mTotalSpaceLabel.TextAlign = ContentAlignment.MiddleLeft;
                    height += mSpaceProgressBar.Size.Height;
                }
                else
                {
                    try
                    {
                        UInt32 percent = 0;
                        UInt64 total = ConfigManager.Instance.MaxStorage;
                        // Used space is maximum minus available, e.g. 2 GiB max with 512 MiB
                        // available gives 1.5 GiB used.
                        UInt64 inUse = ConfigManager.Instance.MaxStorage - ConfigManager.Instance.AvailableStorage;
                        string msg = "Max: " + Formatter.Instance.BytesToKBMBGB(total);
                        string msg2 = "Avail: " + Formatter.Instance.BytesToKBMBGB(ConfigManager.Instance.AvailableStorage);
                        string msg3 = "Used: " + Formatter.Instance.BytesToKBMBGB(inUse);
                        DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - " + msg + ", " + msg2 + ", " + msg3);

                        if (!mShowStorageInfo)
                            return;

                        // A zero total hides the whole storage group, shows the not-authenticated
                        // label and returns, so the form keeps its full height.
                        if (total == 0)
                        {
                            // If total storage = 0 then we have the wrong keys, the computer time went back in time, or other error
                            this.mStorageInfoGroupBox.Visible = false;
                            this.mNotAuthenticatedLabel.Visible = true;
                            DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Max storage = 0 - Unable to authenticate user");
                            return;
                        }
                        else
                        {
                            this.mNotAuthenticatedLabel.Visible = false;
                            this.mStorageInfoGroupBox.Visible = true;

                            // Setup the account type
                            if (total > FIVE_GB_IN_BYTES)
                            {
                                this.mAccountLinkLabel.Text = platinumAccount;
                            }
                            else if (total > ONE_GB_IN_BYTES && (total <= FIVE_GB_IN_BYTES))
                            {
                                this.mAccountLinkLabel.Text = silverAccount;
                            }
                            else
                            {
                                this.mAccountLinkLabel.Text = standardAccount;
                            }

                            DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Account type = " + this.mAccountLinkLabel.Text);

                            // Setup the status bar
                            if (ConfigManager.Instance.AvailableStorage <= 0)
                            {
                                percent = 100;
                                this.mSpaceProgressBar.ForeColor = Color.DarkRed;
                            }
                            else
                            {
                                if (inUse > 0 && (total > 0) && (inUse < total))
                                {
                                    percent = (UInt32)((inUse * (UInt64)100) / (UInt64)total);
                                }
                            }

                            this.mSpaceProgressBar.Value = (int)percent;

                            // The label's own text is a format with {0} used, {1} total and {2}
                            // percent.
                            this.mInUseLabel.Text = string.Format(this.mInUseLabel.Text,
                                Formatter.Instance.BytesToKBMBGB(inUse),
                                Formatter.Instance.BytesToKBMBGB(total),
                                percent);

                            this.mTotalSpaceLabel.Visible = false;

                            // EV time bomb change
                            if (TimeBomb.Expired())
                            {
                                mUpgradeBtn.Visible = true;
                                mUpgradeBtn.Enabled = false; // Disable upgrade button if expired
                            }
                            else
                            {
                                mUpgradeBtn.Visible = true;
                                mUpgradeBtn.Enabled = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR("### RegistrationInfo::RegistrationInfo_Enter() - " + ex.ToString());
                    }
                }
            }
            else
            {
                // With no user name the storage rows are hidden. The freed height is the bar plus
                // the usage label, and the product-key link moves up by that amount.
                this.mUpgradeBtn.Visible = false;
                this.mSpaceProgressBar.Visible = false;
                this.mInUseLabel.Visible = false;
                this.mTotalSpaceLabel.Visible = false;
                this.mAccountLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
                height += mSpaceProgressBar.Size.Height + mInUseLabel.Size.Height;
            }

            // Moves the product-key link into the space freed by hidden rows.
            if (flipping)
            {
                mProductKeyLinkLabel.Location = new Point(mProductKeyLinkLabel.Location.X, mProductKeyLinkLabel.Location.Y - height);
                mProductKeyLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
            }

            // The group box and the form shrink by the same amount, e.g. a 20-pixel bar and
            // 15-pixel label remove 35 pixels from each.
            this.mStorageInfoGroupBox.Size = new Size(this.mStorageInfoGroupBox.Size.Width, this.mStorageInfoGroupBox.Size.Height - height);
            this.Size = new Size(this.Size.Width, this.Size.Height - height);
        }

        private void mFirstNameTextBox_Leave(object sender, EventArgs e)
        {
            // Trimming means adding only surrounding spaces does not count as a change at Save.
            mFirstNameText = mFirstNameTextBox.Text.Trim();
        }

        private void mLastNameTextBox_Leave(object sender, EventArgs e)
        {
            mLastNameText = mLastNameTextBox.Text.Trim();
        }

        /// <summary>
        /// If neither trimmed name differs from ConfigManager, it closes with OK and makes no call.
        /// Otherwise it sends the names to ModifyUser. On a valid status it stores them, raises
        /// UPDATEONLINENAME so the handler saves them, and closes. On failure it logs and the
        /// dialog stays open.
        /// </summary>
        private void mSaveBtn_Click(object sender, EventArgs e)
        {
            string response = string.Empty;
            bool firstDiff = mFirstNameText != ConfigManager.Instance.FirstName;
            bool lastDiff = mLastNameText != ConfigManager.Instance.LastName;

            // If we got here because the only value changed was email then nothing to do here
            if (!lastDiff && !firstDiff)
            {
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }

            response = string.Empty;
            // The using block disposes the connection once the response string is returned.
            using (HttpConnect http = new HttpConnect())
            {
                response = http.ModifyUser(mUsernameInfo.Text, mFirstNameTextBox.Text, mLastNameTextBox.Text);
            }

            ResponseParser parser = new ResponseParser(response);
            if (parser.isValidStatus())
            {
                // If user first name or last name changed then we need to change it in the database
                ConfigManager.Instance.FirstName = mFirstNameTextBox.Text;
                ConfigManager.Instance.LastName = mLastNameTextBox.Text;

                // Tell the config manager to save off the new names
                if (OnRegistrationInfoActionHandler != null)
                {
                    OnRegistrationInfoActionHandler(sender, RegistrationAction.UPDATEONLINENAME);
                }

                this.Close();
            }
            else
            {
                // Failed to update, log an error
                DBG.ERROR("### RegistrationInfo::mSaveBtn_LinkClicked() - Update user information failed");
            }
        }

        private void mCancelBtn_Click(object sender, EventArgs e)
        {
            // mCancelBtn also carries DialogResult.Cancel from the designer.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Builds the console URL from the OnlineBackup/ConsoleURL setting, with a fallback, and
        /// appends the account-overview fragment. It encodes the URL, signs a GET with the consumer
        /// and access credentials, then opens url?params&amp;oauth_signature=signature in the
        /// browser. Any exception is swallowed, so a failure makes the click do nothing.
        /// </summary>
        private void mAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Build and launch the auto login link
                string url = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.DEFAULT,
                    "OnlineBackup", "ConsoleURL", @"http://console.example");
                url = url + @"/#account/overview";

                string oauthurl = HttpConnect.UrlEncoding(url);
                if (!string.IsNullOrEmpty(oauthurl))
                {
                    string oauthtoken = string.Empty;
                    string oauthtokensecret = string.Empty;
                    HttpConnect http = new HttpConnect();
                    string oauthsignature = string.Empty;
                    string oauthparams = string.Empty;

                    // The browser launches only when signing returns true. The signature is
                    // URL-encoded again because it is appended as a query value.
                    if (http.GenerateOAuthSignature(oauthurl, "GET", ConfigManager.Instance.ConsumerKey,
                        ConfigManager.Instance.ConsumerSecret, ConfigManager.Instance.AccessToken,
                        ConfigManager.Instance.AccessTokenSecret, out oauthparams, out oauthsignature))
                    {
                        DBG.INFO(string.Format("RegistrationInfo::mAccountLinkLabel_LinkClicked() - Request Token = {0}, Request Token Secret = {1}",
                            oauthtoken, oauthtokensecret));

                        // Constructing the Uri rejects malformed text with an exception, which the
                        // catch absorbs. OriginalString passes the text through unchanged.
                        Uri oUrl = new Uri(oauthurl + "?" + oauthparams + "&oauth_signature=" + HttpUtility.UrlEncode(oauthsignature));
                        InternetBrowser.LaunchBrowser(oUrl.OriginalString);
                    }
                }
            }
            catch {}
        }

        private void mUpgradeBtn_Click(object sender, EventArgs e)
        {
            // Without a subscriber the purchase action is skipped, but the form still closes.
            if (OnRegistrationInfoActionHandler != null)
            {
                OnRegistrationInfoActionHandler(sender, RegistrationAction.PURCHASE);
            }
            this.Close();
        }

        private void mProductKeyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnRegistrationInfoActionHandler != null)
            {
                // The form closes only when a subscriber exists and returns true for REGISTER.
                if (OnRegistrationInfoActionHandler(sender, RegistrationAction.REGISTER))
                {
                    this.Close();
                }
            }
        }

        private void SetError(Control userControl, string errorCode, string errorMessage, object optionalData)
        {
            // Only TextBoxEx controls receive the message. errorCode and optionalData are ignored.
            if (userControl is TextBoxEx)
            {
                ((TextBoxEx)userControl).SetError(errorMessage);
            }
        }

        /// <summary>
        /// Makes only the last occurrence of ClickHereMessage clickable, e.g. "To add a key, click
        /// here" with "click here" gives LinkArea(14, 10). Text without that phrase is linked in
        /// full. A missing resource leaves the designer's link area.
        /// </summary>
        private void FixLinkArea()
        {
            string clickHereMessage = resourcesFormStrings.GetString("ClickHereMessage.Text");

            if (clickHereMessage != null)
            {
                int lastIndex = mProductKeyLinkLabel.Text.LastIndexOf(clickHereMessage);

                if (lastIndex > -1)
                {
                    mProductKeyLinkLabel.LinkArea = new LinkArea(lastIndex, clickHereMessage.Length);
                }
                else
                {
                    mProductKeyLinkLabel.LinkArea = new LinkArea(0, mProductKeyLinkLabel.Text.Length);
                }
            }
        }

        /// <summary>
        /// Disposes designer components only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while controls are created. ApplyResources loads each control's
        /// localized size, position and text by name. Load, Shown, Leave, Click and LinkClicked
        /// handlers are wired here. The progress bar starts red at 50 until Shown sets real values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RegistrationInfo));
            this.mEmail = new Label();
            this.mStorageInfoGroupBox = new GroupBox();
            this.mUpgradeBtn = new CustomButton();
            this.mTotalSpaceLabel = new Label();
            this.mInUseLabel = new Label();
            this.mProductKeyLinkLabel = new LinkLabel();
            this.mAccountLinkLabel = new LinkLabel();
            this.mSpaceProgressBar = new ProgressBar();
            this.mUsername = new Label();
            this.mLogoPic = new PictureBox();
            this.mFirstName = new Label();
            this.mUserInfoGroupBox = new GroupBox();
            this.mUsernameInfo = new Label();
            this.mLastNameTextBox = new TextBoxEx();
            this.mFirstNameTextBox = new TextBoxEx();
            this.mLastName = new Label();
            this.mEmailInfo = new Label();
            this.mNotAuthenticatedLabel = new Label();
            this.mCancelBtn = new CustomButton();
            this.mSaveBtn = new CustomButton();
            this.mStorageInfoGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.mLogoPic)).BeginInit();
            this.mUserInfoGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // mEmail
            //
            resources.ApplyResources(this.mEmail, "mEmail");
            this.mEmail.Name = "mEmail";
            //
            // mStorageInfoGroupBox
            //
            resources.ApplyResources(this.mStorageInfoGroupBox, "mStorageInfoGroupBox");
            this.mStorageInfoGroupBox.Controls.Add(this.mUpgradeBtn);
            this.mStorageInfoGroupBox.Controls.Add(this.mTotalSpaceLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mInUseLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mProductKeyLinkLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mAccountLinkLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mSpaceProgressBar);
            this.mStorageInfoGroupBox.Name = "mStorageInfoGroupBox";
            this.mStorageInfoGroupBox.TabStop = false;
            //
            // mUpgradeBtn
            //
            resources.ApplyResources(this.mUpgradeBtn, "mUpgradeBtn");
            this.mUpgradeBtn.BackColor = Color.Transparent;
            this.mUpgradeBtn.ClickImage = ((Image)(resources.GetObject("mUpgradeBtn.ClickImage")));
            this.mUpgradeBtn.CornerRadius = 0;
            this.mUpgradeBtn.Cursor = Cursors.Hand;
            this.mUpgradeBtn.DisableImage = ((Image)(resources.GetObject("mUpgradeBtn.DisableImage")));
            this.mUpgradeBtn.ForeColor = Color.Black;
            this.mUpgradeBtn.HoverImage = ((Image)(resources.GetObject("mUpgradeBtn.HoverImage")));
            this.mUpgradeBtn.Name = "mUpgradeBtn";
            this.mUpgradeBtn.NormalImage = ((Image)(resources.GetObject("mUpgradeBtn.NormalImage")));
            this.mUpgradeBtn.ShieldIcon = false;
            this.mUpgradeBtn.Click += new EventHandler(this.mUpgradeBtn_Click);
            //
            // mTotalSpaceLabel
            //
            resources.ApplyResources(this.mTotalSpaceLabel, "mTotalSpaceLabel");
            this.mTotalSpaceLabel.Name = "mTotalSpaceLabel";
            //
            // mInUseLabel
            //
            resources.ApplyResources(this.mInUseLabel, "mInUseLabel");
            this.mInUseLabel.Name = "mInUseLabel";
            //
            // mProductKeyLinkLabel
            //
            resources.ApplyResources(this.mProductKeyLinkLabel, "mProductKeyLinkLabel");
            this.mProductKeyLinkLabel.Name = "mProductKeyLinkLabel";
            this.mProductKeyLinkLabel.TabStop = true;
            this.mProductKeyLinkLabel.UseCompatibleTextRendering = true;
            this.mProductKeyLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.mProductKeyLinkLabel_LinkClicked);
            //
            // mAccountLinkLabel
            //
            resources.ApplyResources(this.mAccountLinkLabel, "mAccountLinkLabel");
            this.mAccountLinkLabel.Name = "mAccountLinkLabel";
            this.mAccountLinkLabel.TabStop = true;
            this.mAccountLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.mAccountLinkLabel_LinkClicked);
            //
            // mSpaceProgressBar
            //
            resources.ApplyResources(this.mSpaceProgressBar, "mSpaceProgressBar");
            this.mSpaceProgressBar.ForeColor = Color.Red;
            this.mSpaceProgressBar.Name = "mSpaceProgressBar";
            this.mSpaceProgressBar.Value = 50;
            //
            // mUsername
            //
            resources.ApplyResources(this.mUsername, "mUsername");
            this.mUsername.Name = "mUsername";
            //
            // mLogoPic
            //
            this.mLogoPic.BackColor = Color.Transparent;
            this.mLogoPic.ErrorImage = null;
            resources.ApplyResources(this.mLogoPic, "mLogoPic");
            this.mLogoPic.InitialImage = null;
            this.mLogoPic.Name = "mLogoPic";
            this.mLogoPic.TabStop = false;
            //
            // mFirstName
            //
            resources.ApplyResources(this.mFirstName, "mFirstName");
            this.mFirstName.Name = "mFirstName";
            //
            // mUserInfoGroupBox
            //
            resources.ApplyResources(this.mUserInfoGroupBox, "mUserInfoGroupBox");
            this.mUserInfoGroupBox.Controls.Add(this.mUsernameInfo);
            this.mUserInfoGroupBox.Controls.Add(this.mFirstName);
            this.mUserInfoGroupBox.Controls.Add(this.mUsername);
            this.mUserInfoGroupBox.Controls.Add(this.mLastNameTextBox);
            this.mUserInfoGroupBox.Controls.Add(this.mEmail);
            this.mUserInfoGroupBox.Controls.Add(this.mFirstNameTextBox);
            this.mUserInfoGroupBox.Controls.Add(this.mLastName);
            this.mUserInfoGroupBox.Controls.Add(this.mEmailInfo);
            this.mUserInfoGroupBox.Name = "mUserInfoGroupBox";
            this.mUserInfoGroupBox.TabStop = false;
            //
            // mUsernameInfo
            //
            resources.ApplyResources(this.mUsernameInfo, "mUsernameInfo");
            this.mUsernameInfo.Name = "mUsernameInfo";
            //
            // mLastNameTextBox
            //
            resources.ApplyResources(this.mLastNameTextBox, "mLastNameTextBox");
            this.mLastNameTextBox.Name = "mLastNameTextBox";
            this.mLastNameTextBox.Leave += new EventHandler(this.mLastNameTextBox_Leave);
            //
            // mFirstNameTextBox
            //
            resources.ApplyResources(this.mFirstNameTextBox, "mFirstNameTextBox");
            this.mFirstNameTextBox.Name = "mFirstNameTextBox";
            this.mFirstNameTextBox.Leave += new EventHandler(this.mFirstNameTextBox_Leave);
            //
            // mLastName
            //
            resources.ApplyResources(this.mLastName, "mLastName");
            this.mLastName.Name = "mLastName";
            //
            // mEmailInfo
            //
            resources.ApplyResources(this.mEmailInfo, "mEmailInfo");
            this.mEmailInfo.Name = "mEmailInfo";
            //
            // mNotAuthenticatedLabel
            //
            resources.ApplyResources(this.mNotAuthenticatedLabel, "mNotAuthenticatedLabel");
            this.mNotAuthenticatedLabel.Name = "mNotAuthenticatedLabel";
            //
            // mCancelBtn
            //
            resources.ApplyResources(this.mCancelBtn, "mCancelBtn");
            this.mCancelBtn.BackColor = Color.Transparent;
            this.mCancelBtn.ClickImage = ((Image)(resources.GetObject("mCancelBtn.ClickImage")));
            this.mCancelBtn.CornerRadius = 0;
            this.mCancelBtn.Cursor = Cursors.Hand;
            this.mCancelBtn.DialogResult = DialogResult.Cancel;
            this.mCancelBtn.DisableImage = ((Image)(resources.GetObject("mCancelBtn.DisableImage")));
            this.mCancelBtn.ForeColor = Color.Black;
            this.mCancelBtn.HoverImage = ((Image)(resources.GetObject("mCancelBtn.HoverImage")));
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.NormalImage = ((Image)(resources.GetObject("mCancelBtn.NormalImage")));
            this.mCancelBtn.ShieldIcon = false;
            this.mCancelBtn.Click += new EventHandler(this.mCancelBtn_Click);
            //
            // mSaveBtn
            //
            resources.ApplyResources(this.mSaveBtn, "mSaveBtn");
            this.mSaveBtn.BackColor = Color.Transparent;
            this.mSaveBtn.ClickImage = ((Image)(resources.GetObject("mSaveBtn.ClickImage")));
            this.mSaveBtn.CornerRadius = 0;
            this.mSaveBtn.Cursor = Cursors.Hand;
            this.mSaveBtn.DisableImage = ((Image)(resources.GetObject("mSaveBtn.DisableImage")));
            this.mSaveBtn.ForeColor = Color.Black;
            this.mSaveBtn.HoverImage = ((Image)(resources.GetObject("mSaveBtn.HoverImage")));
            this.mSaveBtn.Name = "mSaveBtn";
            this.mSaveBtn.NormalImage = ((Image)(resources.GetObject("mSaveBtn.NormalImage")));
            this.mSaveBtn.ShieldIcon = false;
            this.mSaveBtn.Click += new EventHandler(this.mSaveBtn_Click);
            //
            // RegistrationInfo
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.WhiteSmoke;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mStorageInfoGroupBox);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mLogoPic);
            this.Controls.Add(this.mUserInfoGroupBox);
            this.Controls.Add(this.mSaveBtn);
            this.Controls.Add(this.mNotAuthenticatedLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationInfo";
            this.Load += new EventHandler(this.RegistrationInfo_Load);
            this.Shown += new EventHandler(this.RegistrationInfo_Shown);
            this.mStorageInfoGroupBox.ResumeLayout(false);
            ((ISupportInitialize)(this.mLogoPic)).EndInit();
            this.mUserInfoGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
