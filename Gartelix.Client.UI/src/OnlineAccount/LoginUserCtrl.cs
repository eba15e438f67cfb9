/*
 * A login panel that takes an email or other account name and a password, with the same branding
 * and culture switching as the sign-up control. Leaving the email box or typing a password shows a
 * localized message in one error label, and only values containing "@" face the email format
 * check. The login click checks only for empty fields, then calls the host-assigned LoginUser
 * delegate with AccountType.Backup and the SetError callback. A true result raises
 * OnSuccessfulLogin and then Close; the cancel and sign-up links only raise their events.
 */
using Tanagra.DataClad.Interfaces;
using Tanagra.DataClad.Operations.Registration;
using Tanagra.DataClad.UI;
using Tanagra.DataClad.Utility;
using System;
using System.Globalization;
using System.Data;
using System.Resources;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Handler for user cancelling login request
    /// </summary>
    public delegate void LoginCancelHandler();

    public partial class LoginUserCtrl : UserControl
    {
        private CultureInfo ci;
        /// <summary>
        /// Bound to SetError in the constructor and passed to LoginUser so its failures appear in
        /// the error label.
        /// </summary>
        public SetErrorDelegate mSetErrorDelegate;
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Once true, the Enter handler skips the culture switch and repeated branding.
        /// </summary>
        private bool mBranded;

        public event LoginCancelHandler CancelClicked;
        public event LoginCloseHandler Close;
        public event ShowSignUpScreenHandler ShowSignupScreen;
        public event OnSuccessfulLoginhandler OnSuccessfulLogin;

        /// <summary>
        /// Public delegate field the host assigns; when it is null the login click does nothing
        /// after its checks.
        /// </summary>
        public LoginUserHandler LoginUser;

        public LoginUserCtrl()
        {
            InitializeComponent();
            mSetErrorDelegate = new SetErrorDelegate(SetError);
            DoBranding();
            mBranded = true;
        }

        /// <summary>
        /// Applies the branded font, the shadow style on the login button and the secondary colour
        /// on both links, then recomputes the sign-up link's clickable range.
        /// </summary>
        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            branding.SetFont(this);
            mLoginBtn.SetButtonStyle(CustomButton.ButtonStyle._3DShadow);
            branding.SetLinkColor(mCancelLinkLabel, Branding.ColorType.SECONDARY_COLOR);
            branding.SetLinkColor(mCreateUserLinkLabel, Branding.ColorType.SECONDARY_COLOR);

            FixLinkArea();
        }

        /// <summary>
        /// Uses the first occurrence of the sign-up text: in a 25-character label with a
        /// 10-character message starting at 15, the link becomes LinkArea(15, 10). A label without
        /// the message becomes fully clickable, and a missing resource key leaves the designer's
        /// area.
        /// </summary>
        private void FixLinkArea()
        {
            const string SIGNUP_STRING = "SignUp.Text";

            string signupMessage = resourcesFormStrings.GetString(SIGNUP_STRING);

            if (signupMessage != null)
            {
                int signupIndex = mCreateUserLinkLabel.Text.IndexOf(signupMessage);
                if (signupIndex > -1)
                {
                    mCreateUserLinkLabel.LinkArea = new LinkArea(signupIndex, signupMessage.Length);
                }
                else
                {
                    mCreateUserLinkLabel.LinkArea = new LinkArea(0, mCreateUserLinkLabel.Text.Length);
                }
            }
        }

        private void LoginUserCtrl_Load(object sender, EventArgs e)
        {
            mErrorLabel.Focus();
        }
 
        /// <summary>
        /// When not yet branded, switches the thread UI culture to the branding language and
        /// repeats DoBranding so resource texts follow it.
        /// </summary>
        private void LoginUserScreenCtrl_Enter(object sender, EventArgs e)
        {
            if(mBranded)
            {
                return;
            }

            ci = new CultureInfo(Branding.Instance.Language, false);
            Thread.CurrentThread.CurrentUICulture = ci;

            //Update Branding with culture's overwritten string values
            DoBranding();

            mBranded = true;
            return;
        }

        /// <summary>
        /// Text without "@" is accepted and clears the label, so "abc" passes while "abc@" goes
        /// through the format check.
        /// </summary>
        private void mEmailTextBoxEx_Leave(object sender, EventArgs e)
        {
            if (mEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeEmailAddress.Text"));
            }
            else if (!string.IsNullOrEmpty(mEmailTextBoxEx.Text) && mEmailTextBoxEx.Text.Contains("@") && !ValidateEmail.isValid(mEmailTextBoxEx.Text))
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeValidEmailAddress.Text"));
            }
            else
            {
                UpdateErrorMessage(string.Empty);
            }
        }

        /// <summary>
        /// Unlike the leave handler, this never clears the label; it only reports an empty email or
        /// an "@" value that fails the format check.
        /// </summary>
        private void mPasswordTextBoxEx_TextChanged(object sender, EventArgs e)
        {
            if (mEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeEmailAddress.Text"));
            }
            else
            {
                if (!string.IsNullOrEmpty(mEmailTextBoxEx.Text) && mEmailTextBoxEx.Text.Contains("@") && !ValidateEmail.isValid(mEmailTextBoxEx.Text))
                {
                    UpdateErrorMessage(resourcesFormStrings.GetString("TypeValidEmailAddress.Text"));
                }
            }
            
        }

        /// <summary>
        /// Only emptiness is checked here, so a value that failed the format check on leave can
        /// still reach LoginUser.
        /// </summary>
        private void mLoginBtn_Click(object sender, EventArgs e)
        {
            if (mEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeEmailAddress.Text"));
                return;
            }

            if (mPasswordTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypePassword.Text"));
                return;
            }

            if (LoginUser != null)
            {
                //Handle Login
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The text boxes themselves and a fixed AccountType.Backup are passed; the handler
                // reports failures through mSetErrorDelegate.
                bool retVal = LoginUser(this, mEmailTextBoxEx, mPasswordTextBoxEx, AccountType.Backup, mSetErrorDelegate);
                this.Cursor = oldCursor;

                // On success OnSuccessfulLogin runs before Close; a false result leaves the panel
                // open.
                if (retVal)
                {
                    if (OnSuccessfulLogin != null)
                    {
                        OnSuccessfulLogin();
                    }

                    if (Close != null)
                    {
                        Close();
                    }
                }
            }
        }

        private void mCreateUserLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ShowSignupScreen != null)
            {
                ShowSignupScreen();
            }
        }

        private void mCancelLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (CancelClicked != null)
            {
                CancelClicked();
            }
        }

        /// <summary>
        /// The label is shown even for an empty message, so clearing means passing string.Empty.
        /// </summary>
        private void UpdateErrorMessage(string msg)
        {
            mErrorLabel.Text = msg;
            mErrorLabel.Visible = true;
        }

        /// <summary>
        /// Only the message is used; userControl, errorCode and optionalData are ignored.
        /// </summary>
        private void SetError(Control userControl, string errorCode, string errorMessage, object optionalData)
        {
            UpdateErrorMessage(errorMessage);
        }
    }
}
