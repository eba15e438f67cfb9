/*
 * A prompt control that asks whether a backup plan should be reactivated and reports the answer
 * through the DoneClicked event. The constructor switches the thread's UI culture to the branding
 * language before building the controls, so the localized resources load in that language. It then
 * puts the plan name into the description text and applies branding. When Done is clicked,
 * subscribers get true if the "reactivate" radio button is checked, which is the designer default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.DataClad;
using Tanagra.Utility;
using System.Timers;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DevComponents.DotNetBar;

namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// Control to ask whether the user wants to reactivate a backup plan
    /// </summary>
    public class ReactivatePromptCtrl : System.Windows.Forms.UserControl
    {
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// The false argument makes the culture ignore the user's own regional overrides, so
        /// formatting follows the branding language alone.
        /// </summary>
        CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        /// <summary>
        /// Custom control key
        /// </summary>
        public static string CtrlKey = String.Empty;

        /// <summary>
        /// Done handler
        /// </summary>
        public delegate void DoneHandler(bool reactivate);
        /// <summary>
        /// Backing delegate for DoneClicked; it stays null until a subscriber is added.
        /// </summary>
        private DoneHandler mDoneHandler;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mPromptLabel;
        private System.Windows.Forms.RadioButton mDontReactivateRadioButton;
        private System.Windows.Forms.RadioButton mDoReactivateRadioButton;
        private System.Windows.Forms.Label mDescLabel;
        private CustomButton mDoneButton;

        /// <summary>
        /// Done Handler event
        /// </summary>
        public event DoneHandler DoneClicked
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mDoneHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mDoneHandler -= value;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public ReactivatePromptCtrl(string planName)
        {
            // This must run before InitializeComponent, because ApplyResources reads
            // CurrentUICulture by default. It changes the culture of the whole calling thread, not
            // only this control.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            InitializeComponent();

            // set the control key
            CtrlKey = this.Name;

            // The resource text is a format string whose {0} receives planName. Stray braces in
            // that text would make String.Format throw a FormatException.
            this.mDescLabel.Text = String.Format(this.mDescLabel.Text, planName);

            DoBranding();
        }

        /// <summary>
        /// Do branding
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            // set the font
            b.SetFont(this);

            // do buttons
            mDoneButton.SetButtonStyle(CustomButton.ButtonStyle.Right);
        }

        /// <summary>
        /// Done button
        /// </summary>
        private void mDoneButton_Click(object sender, EventArgs e)
        {
            // With no subscriber, clicking Done does nothing.
            if (mDoneHandler != null)
            {
                // The two radio buttons share one container, so they are mutually exclusive and
                // this Checked value alone carries the answer.
                mDoneHandler(this.mDoReactivateRadioButton.Checked);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes components only on an explicit Dispose and only when it was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, with localized text, positions and button images taken from the
        /// culture-specific resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReactivatePromptCtrl));
            this.mPromptLabel = new System.Windows.Forms.Label();
            this.mDontReactivateRadioButton = new System.Windows.Forms.RadioButton();
            this.mDoReactivateRadioButton = new System.Windows.Forms.RadioButton();
            this.mDescLabel = new System.Windows.Forms.Label();
            this.mDoneButton = new CustomButton();
            this.SuspendLayout();
            // 
            // mPromptLabel
            // 
            resources.ApplyResources(this.mPromptLabel, "mPromptLabel");
            this.mPromptLabel.BackColor = System.Drawing.Color.Transparent;
            this.mPromptLabel.ForeColor = System.Drawing.Color.Black;
            this.mPromptLabel.Name = "mPromptLabel";
            // 
            // mDontReactivateRadioButton
            // 
            resources.ApplyResources(this.mDontReactivateRadioButton, "mDontReactivateRadioButton");
            this.mDontReactivateRadioButton.Name = "mDontReactivateRadioButton";
            this.mDontReactivateRadioButton.TabStop = true;
            this.mDontReactivateRadioButton.UseVisualStyleBackColor = true;
            // 
            // mDoReactivateRadioButton
            // 
            resources.ApplyResources(this.mDoReactivateRadioButton, "mDoReactivateRadioButton");
            this.mDoReactivateRadioButton.Checked = true;
            this.mDoReactivateRadioButton.Name = "mDoReactivateRadioButton";
            this.mDoReactivateRadioButton.TabStop = true;
            this.mDoReactivateRadioButton.UseVisualStyleBackColor = true;
            // 
            // mDescLabel
            // 
            resources.ApplyResources(this.mDescLabel, "mDescLabel");
            this.mDescLabel.BackColor = System.Drawing.Color.Transparent;
            this.mDescLabel.ForeColor = System.Drawing.Color.Black;
            this.mDescLabel.Name = "mDescLabel";
            // 
            // mDoneButton
            // 
            resources.ApplyResources(this.mDoneButton, "mDoneButton");
            this.mDoneButton.BackColor = System.Drawing.Color.Transparent;
            this.mDoneButton.ClickImage = (System.Drawing.Image)resources.GetObject("mDoneButton.ClickImage");
            this.mDoneButton.CornerRadius = 0;
            this.mDoneButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mDoneButton.DisableImage = (System.Drawing.Image)resources.GetObject("mDoneButton.DisableImage");
            this.mDoneButton.ForeColor = System.Drawing.Color.Black;
            this.mDoneButton.HoverImage = (System.Drawing.Image)resources.GetObject("mDoneButton.HoverImage");
            this.mDoneButton.Name = "mDoneButton";
            this.mDoneButton.NormalImage = (System.Drawing.Image)resources.GetObject("mDoneButton.NormalImage");
            this.mDoneButton.ShieldIcon = false;
            this.mDoneButton.Click += new System.EventHandler(this.mDoneButton_Click);
            // 
            // ReactivatePromptCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mPromptLabel);
            this.Controls.Add(this.mDontReactivateRadioButton);
            this.Controls.Add(this.mDoReactivateRadioButton);
            this.Controls.Add(this.mDescLabel);
            this.Controls.Add(this.mDoneButton);
            this.Name = "ReactivatePromptCtrl";
            this.ResumeLayout(false);
        }
    }
}
