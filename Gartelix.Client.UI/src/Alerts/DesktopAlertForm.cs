/*
 * Shows a top-most fading alert near the bottom-right of the screen that holds the mouse cursor.
 * Setting Message, or calling mDelegateUpdateMessage, runs UpdateMessage, which shows either a
 * plain label or a link label with a localized "more info" line, sets how long the window lives,
 * and shows and fades it in when AutoShow is on. A user close is turned into a hide so the
 * instance can be reused. Clicking the link hides the form and raises OnDesktopAlertAction with
 * LINK_MORE_INFO. MoreInfoLink is read only when the message is applied, so it must be set before
 * Message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Security.Permissions;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Alerts
{
    /// <summary>
    /// Summary description for DesktopAlertForm.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class DesktopAlertForm : FadingForm
    {
        /// <summary>
        /// Bound to UpdateMessage in the constructor so it can be handed to Invoke or BeginInvoke.
        /// </summary>
        public DelegateUpdateString mDelegateUpdateMessage;

        /// <summary>
        /// Used only by UpdateMessage to read "ClickHereForMoreInfo.Text" from this named resource
        /// set in the executing assembly.
        /// </summary>
        private System.Resources.ResourceManager resourcesFormStrings =
            new System.Resources.ResourceManager("Tanagra.BMU.Tools.FormStrings",
            Assembly.GetExecutingAssembly());

        private System.ComponentModel.IContainer components = null;
        private Label mMessageLabel;
        private LinkLabel mMessageLinkLabel;
        private DesktopAlertActionHandler mDesktopAlertAction;
        private bool mMoreInfoLink;
        /// <summary>
        /// Starts true, so by default assigning Message also shows the form.
        /// </summary>
        private bool mAutoShow = true;

        public event DesktopAlertActionHandler OnDesktopAlertAction
        {
            add { mDesktopAlertAction += value; }
            remove { mDesktopAlertAction -= value; }
        }
        #region properties
        [Category("Behavior")]
        [Description("Whether the form appears when the Message field is changed")]
        [DefaultValue("True")]
        public bool AutoShow
        {
            get
            {
                if (IsDisposed)
                    throw new ObjectDisposedException("Object Disposed");

                return mAutoShow;
            }
            set
            {
                if (IsDisposed)
                    throw new ObjectDisposedException("Object Disposed");

                mAutoShow = value;
            }
        }

        [Category("Behavior")]
        [Description("Message displayed in the form")]
        public string Message
        {
            // Write-only; the current text cannot be read back through this property.
            set
            {
                if (IsDisposed)
                    throw new ObjectDisposedException("Object Disposed");

                UpdateMessage(value);
            }
        }

        public bool MoreInfoLink
        {
            get
            {
                if (IsDisposed)
                    throw new ObjectDisposedException("Object Disposed");

                return mMoreInfoLink;
            }
            set
            {
                if (IsDisposed)
                    throw new ObjectDisposedException("Object Disposed");

                mMoreInfoLink = value;
            }
        }


        #endregion properties


        public DesktopAlertForm() : base()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("Object Disposed");

            //Set localized language from main window
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Branding.Instance.Language, false);

            InitializeComponent();
            DoBranding();
            // Runs after InitializeComponent because Width and Height come from the applied
            // resources.
            UpdateLocation();

            //initialize delegate
            mDelegateUpdateMessage = new DelegateUpdateString(UpdateMessage);
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call does nothing, and an exception from base.Dispose is logged and
            // swallowed rather than rethrown.
            if (!IsDisposed)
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
                    try
                    {
                        base.Dispose(disposing);
                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR("### DesktopAlertForm::Dispose() - " + ex);
                    }
                }
            }
        }

        /// <summary>
        /// WindowLifetime is set to 2500 here only as a starting value, because each UpdateMessage
        /// call overrides it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(DesktopAlertForm));

            ////
            //// UI stuff
            ////
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.mMessageLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // mMessageLabel
            // 
            resources.ApplyResources(this.mMessageLabel, "mMessageLabel");
            this.mMessageLabel.Name = "mMessageLabel";
            // 
            // mMessageLinkLabel
            // 
            resources.ApplyResources(this.mMessageLinkLabel, "mMessageLinkLabel");
            this.mMessageLinkLabel.Name = "mMessageLinkLabel";
            this.mMessageLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(
                this.mMessageLinkLabel_LinkClicked);
            // 
            // DesktopAlertForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mMessageLinkLabel);
            this.Controls.Add(this.mMessageLabel);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MaxOpacity = 0.9f;
            this.MinimizeBox = false;
            this.Name = "DesktopAlertForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.WindowLifetime = 2500;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(
                this.DesktopAlertForm_FormClosing);
            this.ResumeLayout(false);

        }


        private void DoBranding()
        {
            Branding b = Branding.Instance;

            b.SetFont(this);

            // Set the client name and window icon
            b.SetWindowName(this, Branding.NameType.ProductName);
            b.SetWindowIcon(this);

            // The label color is changed only when a custom background was applied, while the link
            // color is always branded.
            bool bCustom = b.SetWindowBackground(this);
            if (bCustom)
            {
                b.SetRegularTextColor(mMessageLabel);
            }
            b.SetLinkColor(mMessageLinkLabel, Branding.ColorType.TextLinkColor);
        }

        private void UpdateLocation()
        {
            // Uses the working area of the screen under the cursor, for example Right 1920 and
            // Bottom 1040 with a 300x120 form places it at (1620, 920).
            Rectangle WorkingArea = Screen.GetWorkingArea(Cursor.Position);
            SetDesktopLocation(WorkingArea.Right - Width,
               WorkingArea.Bottom - Height);
        }

        private void UpdateMessage(string s)
        {
            if (mMoreInfoLink)
            {
                mMessageLabel.Visible = false;
                mMessageLinkLabel.Visible = true;

                mMessageLinkLabel.Text = s;
                string st = resourcesFormStrings.GetString("ClickHereForMoreInfo.Text");
                mMessageLinkLabel.Text += "\r\n\r\n" + st;
                // Starts at s.Length + 4 to skip the message and the two "\r\n" pairs, so for s =
                // "Saved" the link begins at index 9 and covers only the appended text.
                mMessageLinkLabel.LinkArea = new LinkArea(s.Length + 4, st.Length);
                // A link alert lives longer (10000) than a plain one (3000).
                WindowLifetime = 10000;
            }
            else
            {
                mMessageLinkLabel.Visible = false;
                mMessageLabel.Visible = true;
                mMessageLabel.Text = s;
                WindowLifetime = 3000;
            }
            // When AutoShow is off, the text and lifetime change but the form's visibility is left
            // as it is.
            if (mAutoShow)
            {
                Show();
                FadeIn();
            }
        }

        private void DesktopAlertForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and turned into a hide, so the same instance survives for the
            // next message, except when the application exits or the session ends. The owner
            // must dispose it.
            if (e.CloseReason == CloseReason.ApplicationExitCall ||
                e.CloseReason == CloseReason.WindowsShutDown)
                return;
            e.Cancel = true;
            Hide();
        }

        private void mMessageLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hides first, then passes the link label as the sender to any handler.
            Hide();
            if (mDesktopAlertAction != null)
            {
                mDesktopAlertAction(sender, LinkType.LINK_MORE_INFO);
            }
        }
    }
}
