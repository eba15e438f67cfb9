/*
 * Builds a fixed 400 by 252 feedback panel in code: a title taken from the FormStrings resources,
 * a multi-line text box, and OK and Cancel buttons. Either button ends in Exit, which records
 * which one was pressed and raises ExitClicked. OK first copies the typed text into the
 * ErrorReport exposed by Report. The host reads OkClicked and Report from inside its ExitClicked
 * handler.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Feedback
{
    /// <summary>
    /// Overlay panel where the user writes feedback. On exit the host reads OkClicked and, when
    /// set, sends Report, whose Description holds the user's text.
    /// </summary>
    public class FeedbackControl : UserControl
    {
        #region Data members
        /// <summary>
        /// Static like the other overlays' keys; set from Name by each new instance.
        /// </summary>
        public static string CtrlKey = string.Empty;

        /// <summary>
        /// Looks up the title in this assembly's FormStrings table. A missing entry gives a null
        /// title.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        private Label mTitleLabel;
        private TextBox mDescriptionTextBox;
        private CustomButton mOKBtn;
        private CustomButton mCancelBtn;
        private bool mOkClicked = false;
        /// <summary>
        /// Made once per control and never replaced, so repeated OK clicks overwrite the same
        /// report's Description.
        /// </summary>
        private ErrorReport mReport = new ErrorReport();
        #endregion

        #region Events
        public delegate void FeedbackControlExitHandler();

        /// <summary>
        /// Raised by both buttons; OkClicked tells them apart.
        /// </summary>
        public event FeedbackControlExitHandler ExitClicked;
        #endregion

        #region Constructor
        public FeedbackControl()
        {
            mTitleLabel = new Label();
            mTitleLabel.Text = resourcesFormStrings.GetString("FeedbackForm.Text");
            mTitleLabel.SetBounds(12, 12, 376, 20);

            mDescriptionTextBox = new TextBox();
            mDescriptionTextBox.Multiline = true;
            mDescriptionTextBox.ScrollBars = ScrollBars.Vertical;
            mDescriptionTextBox.SetBounds(12, 40, 376, 160);

            mOKBtn = new CustomButton();
            mOKBtn.Text = "OK";
            mOKBtn.SetBounds(212, 212, 80, 28);
            mOKBtn.Click += new EventHandler(mOKBtn_Click);

            mCancelBtn = new CustomButton();
            mCancelBtn.Text = "Cancel";
            mCancelBtn.SetBounds(308, 212, 80, 28);
            mCancelBtn.Click += new EventHandler(mCancelBtn_Click);

            BackColor = Color.White;
            Size = new Size(400, 252);
            Name = "FeedbackControl";
            Controls.AddRange(new Control[] { mTitleLabel, mDescriptionTextBox, mOKBtn, mCancelBtn });

            Branding.Instance.SetFont(this);
            mOKBtn.SetButtonStyle(CustomButton.ButtonStyle.Normal);
            mCancelBtn.SetButtonStyle(CustomButton.ButtonStyle.Normal);
            // CtrlKey is static, so the last constructed instance sets it. Because Name is always
            // "FeedbackControl", the value is the same whichever instance sets it.
            CtrlKey = Name;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True when the user left with OK.
        /// </summary>
        public bool OkClicked
        {
            get { return mOkClicked; }
        }

        public ErrorReport Report
        {
            get { return mReport; }
        }
        #endregion

        #region Methods
        private void mOKBtn_Click(object sender, EventArgs e)
        {
            // Only OK copies the text. Cancel leaves any earlier Description in place.
            mReport.Description = mDescriptionTextBox.Text;
            Exit(true);
        }

        private void mCancelBtn_Click(object sender, EventArgs e)
        {
            Exit(false);
        }

        private void Exit(bool ok)
        {
            DBG.INFO("FeedbackControl::Exit() - OK = " + ok);
            // Stored before the event is raised, so handlers already see the right OkClicked. A
            // later exit overwrites it.
            mOkClicked = ok;
            // With no subscriber, a click only records the result.
            if (ExitClicked != null)
            {
                ExitClicked();
            }
        }
        #endregion
    }
}
