using System;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.FreeTrial
{
    /// <summary>
    /// Strip at the bottom of the main window that tells how long the trial lasts, with a buy-now
    /// button; its text ("Click here to purchase") buys too. The host sizes and places it.
    /// </summary>
    public class FreeTrialCtrl : UserControl
    {
        #region Data members
        private Label mExpirationLabel;
        private PictureBox mBuyNowPic;
        #endregion

        #region Events
        /// <summary>
        /// Raised when the user clicks the buy-now button or the text.
        /// </summary>
        public event BuyNowActionHandler OnBuyNowAction;
        #endregion

        #region Constructor
        public FreeTrialCtrl()
        {
            mBuyNowPic = new PictureBox();
            mBuyNowPic.Image = FormStrings.buynow;
            mBuyNowPic.SizeMode = PictureBoxSizeMode.AutoSize;
            mBuyNowPic.Dock = DockStyle.Right;
            mBuyNowPic.Cursor = Cursors.Hand;
            mBuyNowPic.Click += new EventHandler(mBuyNowPic_Click);

            mExpirationLabel = new Label();
            mExpirationLabel.Dock = DockStyle.Fill;
            mExpirationLabel.TextAlign = ContentAlignment.MiddleLeft;
            mExpirationLabel.Cursor = Cursors.Hand;
            mExpirationLabel.Click += new EventHandler(mBuyNowPic_Click);

            Controls.Add(mExpirationLabel);
            Controls.Add(mBuyNowPic);
            Branding.Instance.SetFont(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the days left, or that the trial has ended.
        /// </summary>
        public void SetExpirationLabelText(string text)
        {
            mExpirationLabel.Text = text;
        }

        private void mBuyNowPic_Click(object sender, EventArgs e)
        {
            DBG.INFO("FreeTrialCtrl::mBuyNowPic_Click() - Buy now clicked");
            if (OnBuyNowAction != null)
            {
                OnBuyNowAction(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
