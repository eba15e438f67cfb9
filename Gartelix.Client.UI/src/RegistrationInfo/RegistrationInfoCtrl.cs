/*
 * A user control that shows the signed-in user's registration details and, optionally, a summary
 * of their online storage quota. The constructor sets the UI culture before the designer code
 * loads localized resources, then DoBranding fills the provider name into resource texts. On Load,
 * data read from ConfigManager picks one of three layouts: unlimited storage, quota-based, or no
 * username. Rows hidden by that layout shrink the group box and the control. Name edits are cached
 * on Leave and compared at Save time, and every button routes through Exit, which raises
 * ExitClicked so the host can close the control.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Threading;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.Utility;
using Tanagra.DataClad;

namespace Gartelix.Client.UI.RegistrationInfo {
    public partial class RegistrationInfoCtrl : UserControl {
        #region Data members

        /// <summary>
        /// Static, so every instance writes the same designer Name into it from its constructor.
        /// </summary>
        public static string CtrlKey = string.Empty;
        /// <summary>
        /// Raised only through Exit, after save, cancel, upgrade, or a register action whose
        /// handler returns true.
        /// </summary>
        public event EvalForm.EvalExitHandler ExitClicked = null;
        /// <summary>
        /// The handler returns a bool; only the product key link reads it, while save and upgrade
        /// ignore it.
        /// </summary>
        public event RegistrationInfoActionHandler OnRegistrationInfoActionHandler = null;
        /// <summary>
        /// Points at SetError once the constructor has run; it is public so other code can route
        /// field errors into this control.
        /// </summary>
        public Tanagra.DataClad.Utility.SetErrorDelegate mSetErrorDelegate = null;
        /// <summary>
        /// GetString with no culture argument resolves against the thread's current UI culture,
        /// which the constructor sets to ci.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built from the branding language with user overrides off, so the user's regional
        /// settings do not alter the branded culture's formats.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        /// <summary>
        /// 1,073,741,824 bytes; the product fits in a 32-bit int before it is widened to ulong.
        /// </summary>
        private ulong ONE_GB_IN_BYTES = 1 * 1024 * 1024 * 1024;
        /// <summary>
        /// The ul suffix makes the product ulong, since 5,368,709,120 is outside the int range and
        /// C# rejects such a constant int expression at compile time.
        /// </summary>
        private ulong FIVE_GB_IN_BYTES = 5ul * 1024 * 1024 * 1024;
        /// <summary>
        /// The provider display name from Branding, substituted into the {0} placeholders of the
        /// product key link and the group box title.
        /// </summary>
        private string mOnline = string.Empty;
        /// <summary>
        /// Trimmed copies of the name boxes, refreshed on Leave; mSaveBtn_Click compares them with
        /// ConfigManager to detect edits.
        /// </summary>
        private string mFirstNameText = string.Empty;
        private string mLastNameText = string.Empty;
        /// <summary>
        /// Kept after construction because Load skips the quota layout and the final height change
        /// when this is false.
        /// </summary>
        private bool mShowStorageInfo = true;
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Culture must be set before InitializeComponent so ApplyResources loads localized texts,
        /// and DoBranding must follow it because it formats those loaded texts.
        /// </summary>
        public RegistrationInfoCtrl(bool showStorageInfo) {
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            CtrlKey = this.Name;
            DoBranding();
            mSetErrorDelegate = new Tanagra.DataClad.Utility.SetErrorDelegate(SetError);
            mShowStorageInfo = showStorageInfo;
            if (!mShowStorageInfo) {
                this.mStorageInfoGroupBox.Visible = false;
                // The whole group box height comes off here, for example 400 minus 150 gives 250,
                // which is why Load later subtracts nothing from the control when storage is
                // hidden.
                this.Size = new Size(this.Size.Width, this.Size.Height - this.mStorageInfoGroupBox.Height);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Applies font, logo and link colours, then replaces {0} placeholders in the resource
        /// texts; the link area can only be fixed after the link text is final.
        /// </summary>
        private void DoBranding() {
            Branding b = Branding.Instance;
            b.SetFont(this);
            b.SetImage(this.mLogoPic, Branding.ImageType.ShortLogo);
            b.SetLinkColor(this.mAccountLinkLabel, Branding.ColorType.RegInfoLink);
            b.SetLinkColor(this.mProductKeyLinkLabel, Branding.ColorType.RegInfoLink);
            this.mOnline = b.GetName(Branding.ProviderType.Online);
            this.Text = string.Format(this.Text, "Gartelix");
            this.mProductKeyLinkLabel.Text = string.Format(this.mProductKeyLinkLabel.Text, this.mOnline);
            this.mStorageInfoGroupBox.Text = string.Format(this.mStorageInfoGroupBox.Text, this.mOnline);
            // Uppercases the first character of the substituted title; an empty title would throw
            // here because Text[0] does not exist.
            string ch = this.mStorageInfoGroupBox.Text[0].ToString().ToUpper();
            this.mStorageInfoGroupBox.Text = ch + this.mStorageInfoGroupBox.Text.Substring(1); 
            this.mUpgradeBtn.SetButtonStyle(CustomButton.ButtonStyle.SHORT_THIN_STYLE);
            this.mCancelBtn.SetButtonStyle(CustomButton.ButtonStyle.STANDARD_STYLE);
            this.mSaveBtn.SetButtonStyle(CustomButton.ButtonStyle.STANDARD_STYLE);
            // Color.Empty means the branding gives no override, so the designer's red stays.
            Color c = b.GetColor(Branding.ColorType.RegInfoProgress);
            if (c != Color.Empty) {
                this.mSpaceProgressBar.ForeColor = c;
            }
            FixLinkArea();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// This method is where we retrive quota information for the user's account.
        /// 
        /// NOTE: In order for this to work we must have a valid netlook username and our computer
        /// must NOT be blocked by the server. If the server blocks us, we'll have a valid username
        /// but we won't be able to retrieve quota information. In this case, the desired state
        /// is for us to hide the storage information group box and display an informative message 
        /// at the bottom of this dialog box.
        /// </summary>
        private void RegistrationInfoCtrl_Load(object sender, EventArgs e) {
            // Get registration information
            this.mFirstNameText = this.mFirstNameTextBox.Text = ConfigManager.Instance.FirstName;
            // The text box and the cached field get the same value, so Save sees no change unless
            // the user edits a box and leaves it.
            this.mLastNameText = this.mLastNameTextBox.Text = ConfigManager.Instance.LastName;
            this.mUsernameInfo.Text = ConfigManager.Instance.UserName;
            // Only an exactly empty string shows the NotFound text; a null value takes the first
            // branch.
            if (ConfigManager.Instance.ClientEmail != string.Empty) {
                this.mEmailInfo.Text = ValidateEmail.RemoveDuplicateEmails(ConfigManager.Instance.ClientEmail); 
            } else { 
            this.mEmailInfo.Text = resourcesFormStrings.GetString("NotFound.Text");
            }
            string msg = string.Format("First name = {0}, Last name = {1}, User name = {2}, Email = {3}",
                                        this.mFirstNameTextBox.Text, this.mLastNameTextBox.Text, this.mUsernameInfo.Text, this.mEmailInfo.Text);
            Tanagra.Utility.DBG.INFO("RegistrationInfo::RegistrationInfo_Load() - " + msg);

            // Pixel height of rows hidden below. The group box, and this control when the storage
            // box is shown, shrink by this amount at the end.
            int deleta = 0;
            // Cleared only in the unlimited branch, where the product key link is hidden, so the
            // link is moved up only while it stays shown.
            bool isEmailVisible = true;
            // With no username, the quota rows are hidden and only the account link remains.
            if (!string.IsNullOrEmpty(ConfigManager.Instance.UserName)) {
                string unlimited = resourcesFormStrings.GetString("UnlimitedStorage.Text");
                string silver = resourcesFormStrings.GetString("SilverAccount.Text");
                string standard = resourcesFormStrings.GetString("StandardAccount.Text");
                string platinum = resourcesFormStrings.GetString("PlatinumAccount.Text");
                // Unlimited layout: the shrink is the link height plus the bar height (for example
                // 20 + 23 = 43), and the "unlimited" label takes the bar's old position.
                if (ConfigManager.Instance.UnlimitSpace) {
                    DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Unlimited online storage");
                    mProductKeyLinkLabel.Visible = false;
                    deleta = mProductKeyLinkLabel.Size.Height;
                    isEmailVisible = false;
                    this.mSpaceProgressBar.Value = 100;
                    this.mSpaceProgressBar.Visible = false;
                    this.mInUseLabel.Visible = false;
                    this.mUpgradeBtn.Visible = false;
                    this.mAccountLinkLabel.Text = platinum;
                    this.mAccountLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
                    this.mTotalSpaceLabel.Visible = true;
                    this.mTotalSpaceLabel.Text = unlimited;
                    this.mTotalSpaceLabel.Location = this.mSpaceProgressBar.Location;
                    this.mTotalSpaceLabel.TextAlign = ContentAlignment.MiddleLeft;
                    deleta += this.mSpaceProgressBar.Size.Height;
                } else {
                    try {
                        int prsnt = 0;
                        ulong maxSpace = ConfigManager.Instance.MaxStorage;
                        // Used space is derived as max minus available, for example 10 GB max and
                        // 4 GB available gives 6 GB used.
                        ulong usedSpace = ConfigManager.Instance.MaxStorage - ConfigManager.Instance.AvailableStorage;
                        string m = @"Max: " + Formatter.Instance.BytesToKBMBGB(maxSpace);
                        string a = @"Avail: " + Formatter.Instance.BytesToKBMBGB(ConfigManager.Instance.AvailableStorage);
                        string u = @"Used: " + Formatter.Instance.BytesToKBMBGB(usedSpace);
                        DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - " + m + ", " + a + ", " + u);
                        // When storage is hidden, this return comes after the values are logged
                        // and skips all layout work, including the shrink at the end.
                        if (!mShowStorageInfo) { return; }

                        // A zero quota is treated as an authentication failure: the group box is
                        // swapped for the message label, and the control is left at its full size.
                        if (maxSpace == 0ul) {
                            mStorageInfoGroupBox.Visible = false;
                            mNotAuthenticatedLabel.Visible = true;
                            DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Max storage = 0 - Unable to authenticate user");
                            return;
                        }
                        mNotAuthenticatedLabel.Visible = false;
                        mStorageInfoGroupBox.Visible = true;
                        // Tiers: above 5 GB is platinum, above 1 GB up to 5 GB is silver, and 1 GB
                        // or less is standard; for example 2 GB gives silver.
                        if (maxSpace > FIVE_GB_IN_BYTES) {
                            mAccountLinkLabel.Text = platinum;
                        } else if (maxSpace > ONE_GB_IN_BYTES && maxSpace <= FIVE_GB_IN_BYTES) {
                            mAccountLinkLabel.Text = silver;
                        } else {
                            mAccountLinkLabel.Text = standard;
                        }
                        DBG.INFO("RegistrationInfo::RegistrationInfo_Enter() - Account type = " + mAccountLinkLabel.Text);
                        // For a ulong, "less than or equal to zero" means exactly zero, which
                        // shows a full dark-red bar.
                        if (ConfigManager.Instance.AvailableStorage <= 0ul) {
                            prsnt = 100;
                            mSpaceProgressBar.ForeColor = Color.DarkRed;
                        } else if (usedSpace > 0ul && maxSpace > 0ul && usedSpace < maxSpace) {
                            prsnt = (int)((usedSpace * 100) / maxSpace);
                        }
                        mSpaceProgressBar.Value = prsnt;
                        // The resource text's {0}, {1} and {2} receive used size, max size and
                        // percent; formatting replaces the placeholders in place.
                        mInUseLabel.Text = string.Format(mInUseLabel.Text,
                                                         Formatter.Instance.BytesToKBMBGB(usedSpace),
                                                         Formatter.Instance.BytesToKBMBGB(maxSpace),
                                                         prsnt);
                        mTotalSpaceLabel.Visible = false;
                        // After expiry the upgrade button is still shown but disabled.
                        if (TimeBomb.Expired()) {
                            mUpgradeBtn.Visible = true;
                            mUpgradeBtn.Enabled = false;
                        } else {
                            mUpgradeBtn.Visible = true;
                            mUpgradeBtn.Enabled = true;
                        }
                    } catch (Exception exc) {
                        // Any failure in the quota branch is logged, and the layout step below
                        // still runs with a shrink of 0.
                        DBG.ERROR("### RegistrationInfo::RegistrationInfo_Enter() - " + exc.ToString());
                    }
                }
            } else {
                mUpgradeBtn.Visible = false;
                mSpaceProgressBar.Visible = false;
                mInUseLabel.Visible = false;
                mTotalSpaceLabel.Visible = false;
                mAccountLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
                // The shrink is the heights of the two hidden rows, the bar and the in-use label.
                deleta = mSpaceProgressBar.Size.Height + mInUseLabel.Size.Height;
            }
            if (isEmailVisible) {
                // Moves the product key link up by the height of the rows hidden above it.
                this.mProductKeyLinkLabel.Location = new Point(mProductKeyLinkLabel.Location.X, this.mProductKeyLinkLabel.Location.Y - deleta);
                this.mProductKeyLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
            }
            // The group box always shrinks, but the control shrinks only when storage is shown,
            // because the constructor already removed the whole box height otherwise.
            this.mStorageInfoGroupBox.Size = new Size(mStorageInfoGroupBox.Size.Width, this.mStorageInfoGroupBox.Size.Height - deleta);
            this.Size = new Size(this.Size.Width, this.Size.Height - (mShowStorageInfo ? deleta : 0));
        }

        /// <summary>
        /// Save off the data entered in the first name text box.
        /// </summary>
        private void mFirstNameTextBox_Leave(object sender, EventArgs e) {
            // If focus never leaves a box, the cached value stays as loaded and Save sees no edit
            // to it.
            mFirstNameText = this.mFirstNameTextBox.Text.Trim();
        }

        /// <summary>
        /// Save off the data entered in the last name text box.
        /// </summary>
        private void mLastNameTextBox_Leave(object sender, EventArgs e) {
            mLastNameText = this.mLastNameTextBox.Text.Trim();
        }

        /// <summary>
        /// If the first name or last name differs from the stored values, perform the REST API call
        /// to overwrite the current names on the server.
        /// </summary>
        private void mSaveBtn_Click(object sender, EventArgs e) {
            string response = string.Empty;
            // Edits are judged by the trimmed cached values, while the request below sends the
            // text boxes' current text.
            bool isFirstChanged = this.mFirstNameText != ConfigManager.Instance.FirstName;
            bool isLastChanged = this.mLastNameText != ConfigManager.Instance.LastName;
            // With nothing changed the control closes without any network call.
            if (!isFirstChanged && !isLastChanged) {
                Exit();
                return;
            }
            response = string.Empty;
            // The using block disposes the connection once the response string is returned.
            using (HttpConnect hc = new HttpConnect()) {
                response = hc.ModifyUser(this.mUsernameInfo.Text, this.mFirstNameTextBox.Text, this.mLastNameTextBox.Text);
            }

            ResponseParser putUserResult = new ResponseParser(response);
            // On a valid status the new names are stored locally and the host is told; on failure
            // only a log entry is written and the control stays open.
            if (putUserResult.isValidStatus()) {
                ConfigManager.Instance.FirstName = this.mFirstNameTextBox.Text;
                ConfigManager.Instance.LastName = this.mLastNameTextBox.Text;
                if (null != this.OnRegistrationInfoActionHandler) {
                    OnRegistrationInfoActionHandler(sender, RegistrationAction.UPDATEONLINENAME);
                }
                Exit();
            } else {
                DBG.ERROR("### RegistrationInfo::mSaveBtn_LinkClicked() - Update user information failed");
            }
        }

        /// <summary>
        /// All we need to do is close the dialog without saving the current text box settings.
        /// </summary>
        private void mCancelBtn_Click(object sender, EventArgs e) {
            // Closes through Exit, leaving ConfigManager's names untouched.
            Exit();
        }

        /// <summary>
        /// Send the signal that we're now finished with this custom UI.
        /// </summary>
        private void Exit() {
            if (null != ExitClicked) {
                ExitClicked();
            }
        }
        
        /// <summary>
        /// All licensing information is handled online.
        /// </summary>
        private void mAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            try {
                // Reads the console address from the local settings file, with a built-in default,
                // then appends the account overview route.
                string accessURL = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.LocalKks, "OnlineBackup", "ConsoleURL", @"http://console.example");
                accessURL = accessURL + @"/#account/overview";
                string encodedMyBlogURL = HttpConnect.UrlEncoding(accessURL);
                if (!string.IsNullOrEmpty(encodedMyBlogURL)) {
                    string requestToken = string.Empty;
                    string requestTokenSecret = string.Empty;
                    HttpConnect hc = new HttpConnect();
                    string signature = string.Empty;
                    string normalizedRequestURL;
                    // Nothing opens unless the signature is generated; any exception in this
                    // method is swallowed, so a failed click does nothing.
                    if (hc.GenerateOAuthSignature(encodedMyBlogURL, "GET",
                                                    ConfigManager.Instance.ConsumerKey, ConfigManager.Instance.ConsumerSecret,
                                                    ConfigManager.Instance.AccessToken, ConfigManager.Instance.AccessTokenSecret,
                                                    out normalizedRequestURL, out signature)) {
                    DBG.INFO(string.Format("RegistrationInfo::mAccountLinkLabel_LinkClicked() - Request Token = {0}, Request Token Secret = {1}", requestToken, requestTokenSecret));
                    // The signed address is the encoded URL, a "?", the normalized OAuth
                    // parameters, and the URL-encoded signature.
                    Uri navUrl = new Uri(encodedMyBlogURL + "?" + normalizedRequestURL + "&oauth_signature=" + System.Web.HttpUtility.UrlEncode(signature));
                    InternetBrowser.LaunchBrowser(navUrl.OriginalString);
                    }
                }
            } catch { }
        }
        
        /// <summary>
        /// This event is fired when the "Upgrade" button is clicked.
        /// </summary>
        private void mUpgradeBtn_Click(object sender, EventArgs e) {
            // The handler's result is ignored, and the control exits whether or not a host
            // subscribed.
            if (null != OnRegistrationInfoActionHandler) {
                OnRegistrationInfoActionHandler(sender, RegistrationAction.PURCHASE);
            }
            Exit();
        }

        /// <summary>
        /// This event is fired when the "Product Key" link is clicked.
        /// </summary>
        private void mProductKeyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            if (null != OnRegistrationInfoActionHandler) {
                // Closes only when the host reports success; with no subscriber the click does
                // nothing.
                if (OnRegistrationInfoActionHandler(sender, RegistrationAction.REGISTER)) {
                    Exit();
                }
            }
        }
        #endregion

        #region Providers
        /// <summary>
        /// Only TextBoxEx controls can show an error; any other control is ignored.
        /// </summary>
        private void SetError(Control userControl, string errorCode, string errorMessage, object optionalData) {
            if (userControl is TextBoxEx) {
                ((TextBoxEx)userControl).SetError(errorMessage);
            }
        }
        /// <summary>
        /// Limits the clickable part of the product key link to the last occurrence of the
        /// localized "click here" text. For example, a match at index 30 of length 10 gives
        /// LinkArea(30, 10). With no match, the whole text is clickable, and a missing resource
        /// leaves the designer's area.
        /// </summary>
        private void FixLinkArea() {
            string link = this.resourcesFormStrings.GetString("ClickHereMessage.Text");
            if (link != null) {
                int start = this.mProductKeyLinkLabel.Text.LastIndexOf(link);
                if (start > -1) {
                    this.mProductKeyLinkLabel.LinkArea = new LinkArea(start, link.Length);
                } else {
                    this.mProductKeyLinkLabel.LinkArea = new LinkArea(0, this.mProductKeyLinkLabel.Text.Length);
                }
            }
        }
        #endregion
    }
}
