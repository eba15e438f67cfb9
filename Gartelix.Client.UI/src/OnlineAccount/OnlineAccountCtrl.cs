using System;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Overlay that holds the sign-up screen and the sign-in screen and shows one at a time; each
    /// screen's link switches to the other. The host wires its handlers to the two screens.
    /// </summary>
    public class OnlineAccountCtrl : UserControl
    {
        #region Data members
        /// <summary>
        /// Static like the other overlays' keys; set from Name by each new instance.
        /// </summary>
        public static string CtrlKey = string.Empty;

        private CreateUserCtrl mCreateUserCtrl;
        private LoginUserCtrl mLoginUserCtrl;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens on the given screen.
        /// </summary>
        public OnlineAccountCtrl(RegistrationScreens screen)
        {
            mCreateUserCtrl = new CreateUserCtrl();
            mLoginUserCtrl = new LoginUserCtrl();
            mCreateUserCtrl.ShowLoginScreen += new ShowLoginScreenHandler(ShowLoginScreen);
            mLoginUserCtrl.ShowSignupScreen += new ShowSignUpScreenHandler(ShowSignupScreen);

            Size = new Size(Math.Max(mCreateUserCtrl.Width, mLoginUserCtrl.Width),
                            Math.Max(mCreateUserCtrl.Height, mLoginUserCtrl.Height));
            BackColor = Color.White;
            Name = "OnlineAccountCtrl";
            Controls.Add(mCreateUserCtrl);
            Controls.Add(mLoginUserCtrl);
            CtrlKey = Name;

            ShowScreen(screen);
        }
        #endregion

        #region Methods
        public CreateUserCtrl GetCreateScreenControl()
        {
            return mCreateUserCtrl;
        }

        public LoginUserCtrl GetLoginScreenControl()
        {
            return mLoginUserCtrl;
        }

        private void ShowLoginScreen()
        {
            ShowScreen(RegistrationScreens.Login);
        }

        private void ShowSignupScreen()
        {
            ShowScreen(RegistrationScreens.Signup);
        }

        private void ShowScreen(RegistrationScreens screen)
        {
            DBG.INFO("OnlineAccountCtrl::ShowScreen() - " + screen);
            bool login = (screen == RegistrationScreens.Login);
            mLoginUserCtrl.Visible = login;
            mCreateUserCtrl.Visible = !login;
        }
        #endregion
    }
}
