/*
 * Shows a branded information panel above other controls, with a back button whose clicks go to
 * subscribers of backBtnClicked. The constructor sets the thread's UI culture from the branding
 * language, builds the designer controls and then brands them. ShowInfo and ShowInfoOutOfSpace can
 * be called from any thread, because they marshal to the UI thread with Invoke before they change
 * the label, visibility and z-order. mBranded records whether branding succeeded, so ShowInfo can
 * retry it before showing the panel.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Gartelix.Client.UI.SwanUserControls
{
    #region InformationCtrl Class

    public partial class InformationCtrl : UserControl
    {
        #region Constructors and Destructors

        public InformationCtrl()
        {
            try
            {
                // Passing false keeps user overrides from the system settings out of this culture.
                // If the language name is invalid, the exception is swallowed and the thread
                // culture is left as it was. The culture has to be set before InitializeComponent
                // so that ApplyResources loads texts for that culture.
                this.ci = new System.Globalization.CultureInfo(Tanagra.Utility.Branding.Instance.Language, false);
                System.Threading.Thread.CurrentThread.CurrentUICulture = this.ci;
            }
            catch
            {
            }
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            try
            {
                // If DoBranding throws, mBranded stays false and the next ShowInfo(true) tries
                // again.
                DoBranding();
                this.mBranded = true;
            }
            catch
            {
            }
        }

        #endregion

        #region Private Member Functions

        private void DoBranding()
        {
            Tanagra.Utility.Branding branding = Tanagra.Utility.Branding.Instance;

            branding.SetFont(this);
            mBackBtn.SetButtonStyle(Tanagra.Utility.CustomButton.ButtonStyle.BIG);

            // replace {0} as needed
            string product = branding.GetName(Tanagra.Utility.Branding.NameType.PRODUCT);
            // Fills the {0} placeholder of the resource text with the product name; once filled,
            // the placeholder is gone, so formatting again leaves the text unchanged.
            mDescLabel.Text = string.Format(this.mDescLabel.Text, product);	// (Description label)
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// msg must contain a {0} placeholder for the size, which BytesToKBMBGB turns into text.
        /// The whole label text is replaced, overwriting the branded description, and the panel is
        /// then shown and brought to the front.
        /// </summary>
        public void ShowInfoOutOfSpace(ulong size, string msg)
        {
            MethodInvoker mi = null;
            try
            {
                // thread safety
                if (this.InvokeRequired)
                {
                    if (mi == null)
                    {
                        mi = delegate
                        {
                            mDescLabel.Text = string.Format(msg, Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size));
                            this.Visible = true;
                            this.BringToFront();
                        };
                    }
                    // Invoke blocks the calling thread until the delegate has run on the UI
                    // thread, and the return then skips the direct branch.
                    this.Invoke(mi);
                    return;
                }
                else
                {
                    mDescLabel.Text = string.Format(msg, (Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size)));
                    this.Visible = true;
                    this.BringToFront();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When true, the panel is branded if needed, brought to the front and shown; when false,
        /// it is sent to the back and hidden. Any exception is swallowed.
        /// </summary>
        public void ShowInfo(bool bShow)
        {
            MethodInvoker mi = null;
            try
            {
                // thread safety
                if (this.InvokeRequired)
                {
                    if (mi == null)
                    {
                        mi = delegate
                        {
                            // ensure branded
                            if (bShow)
                            {
                                // Branding here runs on the UI thread and retries a constructor
                                // attempt that failed.
                                if (this.mBranded == false)
                                {
                                    DoBranding();
                                    this.mBranded = true;
                                }
                                this.BringToFront();
                            }
                            else
                            {
                                this.SendToBack();
                            }

                            this.Visible = bShow;
                        };
                    }
                    this.Invoke(mi);
                    return;
                }
                else
                {
                     // ensure branded
                    if (bShow)
                    {
                        if (this.mBranded == false)
                        {
                            DoBranding();
                            this.mBranded = true;
                        }
                        this.BringToFront();
                    }
                    else
                    {
                        this.SendToBack();
                    }

                    this.Visible = bShow;
                }
            }
            catch
            {
            }
        }

        private void mBackBtn_Click(object sender, EventArgs e)
        {
            if (this.mBackBtnClicked != null)	// fatal error if there are no callers, so guard against it here
            {
                this.mBackBtnClicked();
            }
        }

        #endregion

        #region Declaration Section

        /// <summary>
        /// Holds the combined delegate of all subscribers, and the custom event accessors below add
        /// and remove entries on it; it is null while nobody has subscribed.
        /// </summary>
        private backButtonHandler mBackBtnClicked;
        private System.Globalization.CultureInfo ci;

        private bool mBranded;

        public event backButtonHandler backBtnClicked
        {
            add
            {
                this.mBackBtnClicked += value;
            }

            remove
            {
                this.mBackBtnClicked -= value;
            }
        }

        #endregion

    }

    #endregion
}
