using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A small dialog with a text, a progress bar and a Cancel button, driven by a job through
    /// IProgressCallback. The job may run on the window's thread (the window then handles its
    /// messages on each call, so Cancel can be clicked) or on another one (calls are passed over).
    /// </summary>
    public class ProgressWindow : Form, IProgressCallback
    {
        #region Members

        private readonly Label mLabel = new Label();
        private readonly ProgressBar mBar = new ProgressBar();
        private readonly Button mCancelButton = new Button();
        private volatile bool mAborting = false;
        private bool mEnded = false;

        #endregion

        #region Construction

        public ProgressWindow()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            mLabel.SetBounds(12, 10, 336, 34);
            mBar.SetBounds(12, 46, 336, 20);
            mCancelButton.SetBounds(273, 74, 75, 26);
            mCancelButton.Text = "Cancel";
            mCancelButton.Click += delegate { Abort(); };
            Controls.AddRange(new Control[] { mLabel, mBar, mCancelButton });
            CancelButton = mCancelButton;
        }

        #endregion

        #region IProgressCallback

        public void Begin(int minimum, int maximum)
        {
            mAborting = false;
            SetRange(minimum, maximum);
        }

        public void SetRange(int minimum, int maximum)
        {
            Run(delegate
            {
                mBar.Minimum = Math.Min(minimum, maximum);
                mBar.Maximum = maximum;
                mBar.Value = Math.Max(mBar.Minimum, Math.Min(mBar.Value, mBar.Maximum));
            });
        }

        public void SetText(string text)
        {
            Run(delegate { mLabel.Text = text; });
        }

        public void StepTo(int value)
        {
            Run(delegate { mBar.Value = Math.Max(mBar.Minimum, Math.Min(value, mBar.Maximum)); });
        }

        public void End()
        {
            Run(delegate
            {
                mEnded = true;
                Close();
            });
        }

        public bool IsAborting
        {
            get { return mAborting; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Closing the window by its title bar cancels as well.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!mEnded && e.CloseReason == CloseReason.UserClosing)
            {
                Abort();
            }
            base.OnFormClosing(e);
        }

        private void Abort()
        {
            mAborting = true;
            mCancelButton.Enabled = false;
        }

        private void Run(MethodInvoker update)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(update);
                return;
            }
            update();
            Application.DoEvents();
        }

        #endregion
    }
}
