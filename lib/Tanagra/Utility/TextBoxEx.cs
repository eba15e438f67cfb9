using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A text box that can show a validation error: the box turns pink and the message shows as its
    /// tool tip until the text is changed.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        #region Members

        private readonly ToolTip mToolTip = new ToolTip();
        private Color mNormalBackColor = Color.Empty;

        #endregion

        #region Error

        /// <summary>
        /// Shows the error message; null or empty clears the error.
        /// </summary>
        public void SetError(string message)
        {
            if (String.IsNullOrEmpty(message))
            {
                if (mNormalBackColor != Color.Empty)
                {
                    BackColor = mNormalBackColor;
                    mNormalBackColor = Color.Empty;
                }
                mToolTip.SetToolTip(this, null);
                return;
            }
            if (mNormalBackColor == Color.Empty)
            {
                mNormalBackColor = BackColor;
            }
            BackColor = Color.MistyRose;
            mToolTip.SetToolTip(this, message);
            mToolTip.Show(message, this, 0, Height, 5000);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            SetError(null);
        }

        #endregion
    }
}
