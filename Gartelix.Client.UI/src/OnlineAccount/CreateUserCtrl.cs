/*
 * A sign-up panel that collects an email address, a confirmation email, a password and a
 * confirmation password, and checks them as focus leaves a box or text changes, showing one
 * localized message at a time in a single error label. Branding (font, button style, link colours,
 * the prefixed privacy text and the clickable part of the login link) is applied in the
 * constructor. The sign-up click repeats the checks in a fixed order, then calls the host-assigned
 * CreateUser delegate with this control's SetError callback. A true result raises
 * OnSuccessfulCreation and then Close, while the cancel and login links only raise their events.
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
    /// Handler for Cancel signup click
    /// </summary>
    public delegate void SignupCancelHandler();

    /// <summary>
    ///  Handler for Show Login Screen click
    /// </summary>
    public delegate void ShowLoginScreenHandler();

    /// <summary>
    /// Handler for signup close/login request
    /// </summary>
    public delegate void SignupCloseHandler();

    public partial class CreateUserCtrl : UserControl
    {
        /// <summary>
        /// Culture built from the branding language in the Enter handler; putting it on the
        /// thread's UI culture makes later ResourceManager lookups return that language's strings.
        /// </summary>
        private CultureInfo ci;
        /// <summary>
        /// Bound to SetError in the constructor and handed to CreateUser, so the creation handler
        /// can write its failure text into this control's error label.
        /// </summary>
        public SetErrorDelegate mSetErrorDelegate;
        /// <summary>
        /// Looks up message texts by key; GetString without a culture argument follows the current
        /// thread's UI culture and returns null for a key it cannot find.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Guards the Enter handler: once true, the culture switch and second branding pass are
        /// skipped.
        /// </summary>
        private bool mBranded;
        /// <summary>
        /// Unprefixed designer text of the privacy link, from which DoBranding rebuilds the label
        /// on every pass.
        /// </summary>
        private string mPrivacyText = String.Empty;

        public event SignupCancelHandler CancelClicked;
        public event ShowLoginScreenHandler ShowLoginScreen;
        public event SignupCloseHandler Close;

        /// <summary>
        /// Public delegate fields rather than events: the host assigns them and the control calls
        /// them directly, skipping the call when one is null.
        /// </summary>
        public CreateUserHandler CreateUser;
        public OnSuccessfulCreationHandler OnSuccessfulCreation;

        public CreateUserCtrl()
        {
            InitializeComponent();

            mSetErrorDelegate = new SetErrorDelegate(SetError);
            // Read before DoBranding so every branding pass builds the prefix from the designer
            // text. Reading mPrivacyLink.Text instead would add "Gartelix " again on each pass.
            mPrivacyText = mPrivacyLink.Text;
            DoBranding();
            mBranded = true;
        }

        /// <summary>
        /// Applies the branded font to the whole control, the shadow style to the sign-up button
        /// and the secondary colour to all three links, then recomputes the login link's clickable
        /// range from its current text.
        /// </summary>
        private void DoBranding()
        {
            Branding branding = Branding.Instance;
            branding.SetFont(this);
            mSignupBtn.SetButtonStyle(CustomButton.ButtonStyle._3DShadow);
            mPrivacyLink.Text = "Gartelix " + mPrivacyText;

            branding.SetLinkColor(mPrivacyLink, Branding.ColorType.SECONDARY_COLOR);
            branding.SetLinkColor(mCancelLinkLabel, Branding.ColorType.SECONDARY_COLOR);
            branding.SetLinkColor(mLoginLinkLabel, Branding.ColorType.SECONDARY_COLOR);

            FixLinkArea();
        }

        /// <summary>
        /// Makes only the "click here" part of the login label clickable, using its last
        /// occurrence: for a 30-character label ending in a 10-character message the index is 20,
        /// giving LinkArea(20, 10). If the message is not in the label the whole label becomes the
        /// link; if the resource key is missing the designer's link area stays.
        /// </summary>
        private void FixLinkArea()
        {
            const string LOGIN_STRING = "ClickHereMessage.Text";

            string clickhereMessage = resourcesFormStrings.GetString(LOGIN_STRING);

            if (clickhereMessage != null)
            {
                int clickhereIndex = mLoginLinkLabel.Text.LastIndexOf(clickhereMessage);
                if (clickhereIndex > -1)
                {
                    mLoginLinkLabel.LinkArea = new LinkArea(clickhereIndex, clickhereMessage.Length);
                }
                else
                {
                    mLoginLinkLabel.LinkArea = new LinkArea(0, mLoginLinkLabel.Text.Length);
                }
            }
        }

        private void CreateUserCtrl_Load(object sender, EventArgs e)
        {
            mErrorLabel.Focus();
        }

        /// <summary>
        /// When the control is not yet branded, switches the thread UI culture to the branding
        /// language and repeats DoBranding so texts from resourcesFormStrings come in that
        /// language; mBranded then keeps later Enter events from doing it again.
        /// </summary>
        private void CreateUserScreenCtrl_Enter(object sender, EventArgs e)
        {
            if (mBranded)
            {
                return;
            }

            // Passing false ignores the user's own regional overrides, so the culture uses its
            // standard settings.
            ci = new CultureInfo(Branding.Instance.Language, false);
            Thread.CurrentThread.CurrentUICulture = ci;

            //Update Branding with culture's overwritten string values
            DoBranding();

            mBranded = true;
            return;
        }

        private void mEmailTextBoxEx_TextChanged(object sender, EventArgs e)
        {
            // Any change to the email text reveals the confirm box, and nothing in this control
            // hides it again.
            mConfirmEmailTextBoxEx.Visible = true;
        }

        /// <summary>
        /// An empty box gets the "type email" message and returns before the format check, so only
        /// one message shows; a valid address leaves any earlier message in place.
        /// </summary>
        private void mEmailTextBoxEx_Leave(object sender, EventArgs e)
        {
            if (mEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeEmailAddress.Text"));
                return;
            }
            
            if (!ValidateEmail.isValid(mEmailTextBoxEx.Text))
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeValidEmailAddress.Text"));
            }
        }

        private void mConfirmEmailTextBoxEx_KeyUp(object sender, KeyEventArgs e)
        {
            if (!ValidateEmail.isValid(mEmailTextBoxEx.Text))
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeValidEmailAddress.Text"));                
                return;                                                               
            }
            else
            {
                if (mEmailTextBoxEx.Text != mConfirmEmailTextBoxEx.Text)
                {
                    UpdateErrorMessage(resourcesFormStrings.GetString("EmailConfirmNotMatch.Text")); 
                    return;
                }
                else
                {
                    //good to go
                    UpdateErrorMessage(string.Empty);
                }
            }
        }

        /// <summary>
        /// Only a non-empty confirm value that differs is reported, so tabbing past an empty
        /// confirm box adds no message.
        /// </summary>
        private void mConfirmEmailTextBoxEx_Leave(object sender, EventArgs e)
        {
            if( (mEmailTextBoxEx.Text != mConfirmEmailTextBoxEx.Text) && (mConfirmEmailTextBoxEx.Text.Length > 0) )
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("EmailConfirmNotMatch.Text"));                
            }            
        }

        /// <summary>
        /// Each password change reports the first empty email box, or clears the label when both
        /// have text, then reveals the confirm-password box.
        /// </summary>
        private void mPasswordTextBoxEx_TextChanged(object sender, EventArgs e)
        {
            if (mEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeEmailAddress.Text"));
            }
            else if (mConfirmEmailTextBoxEx.Text.Length == 0)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("ConfirmEmailAddress.Text"));
            }
            else
            {
                UpdateErrorMessage(string.Empty);
            }
            mConfirmPasswordTextBoxEx.Visible = true;
        }

        /// <summary>
        /// As with the email confirmation, an empty confirm password raises no message on leave.
        /// </summary>
        private void mConfirmPasswordTextBoxEx_Leave(object sender, EventArgs e)
        {
            if ((mPasswordTextBoxEx.Text != mConfirmPasswordTextBoxEx.Text) && (mConfirmPasswordTextBoxEx.Text.Length > 0))
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("PasswordConfirmNotMatch.Text"));
            }
        }

        /// <summary>
        /// Checks stop at the first failure so only one message shows, in this order: both email
        /// formats, empty email, empty password, email match, password match. Nothing happens if
        /// CreateUser is unassigned.
        /// </summary>
        private void mSignupBtn_Click(object sender, EventArgs e)
        {
            if( (!ValidateEmail.isValid(mEmailTextBoxEx.Text)) || (!ValidateEmail.isValid(mConfirmEmailTextBoxEx.Text)) )
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("TypeValidEmailAddress.Text"));
                return;
            }
            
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

            if(mEmailTextBoxEx.Text != mConfirmEmailTextBoxEx.Text)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("EmailConfirmNotMatch.Text"));
                return;
            }

            if(mPasswordTextBoxEx.Text != mConfirmPasswordTextBoxEx.Text)
            {
                UpdateErrorMessage(resourcesFormStrings.GetString("PasswordConfirmNotMatch.Text"));
                return;
            }

            if (CreateUser != null)
            {
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The handler receives the text boxes themselves rather than their strings, plus
                // the update checkbox state and the error callback it uses to report its own
                // failures.
                bool retVal = CreateUser(this, mEmailTextBoxEx, mPasswordTextBoxEx, mUpdate.Checked, mSetErrorDelegate);
                this.Cursor = oldCursor;

                // A false result leaves the screen open with whatever message the handler set; on
                // success OnSuccessfulCreation runs before Close.
                if (retVal)
                {
                    if (OnSuccessfulCreation != null)
                    {
                        OnSuccessfulCreation();
                    }

                    if (Close != null)
                    {
                        Close();
                    }
                }
            }
        }

        private void mLoginLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ShowLoginScreen != null)
            {
                ShowLoginScreen();
            }
        }

        private void mCancelLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (CancelClicked != null)
            {
                CancelClicked();
            }
        }

        private void mPrivacyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Landing.DoRedirectLanding( Landing.PageType.PrivacyPolicy );
        }

        /// <summary>
        /// Always shows the label, even for an empty message, so clearing is done by passing
        /// string.Empty rather than by hiding it.
        /// </summary>
        private void UpdateErrorMessage(string msg)
        {
            mErrorLabel.Text = msg;
            mErrorLabel.Visible = true;
        }

        /// <summary>
        /// Matches SetErrorDelegate's signature; userControl, errorCode and optionalData are
        /// ignored and only the message text is shown.
        /// </summary>
        private void SetError(Control userControl, string errorCode, string errorMessage, object optionalData)
        {
            UpdateErrorMessage(errorMessage);
        }
    }
}
