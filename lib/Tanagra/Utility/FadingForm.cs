using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A desktop notice window that fades in up to MaxOpacity, stays for WindowLifetime
    /// milliseconds (longer while the mouse is over it) and fades out and hides. Persist keeps it
    /// shown until it is hidden.
    /// </summary>
    public class FadingForm : Form
    {
        #region Enums

        /// <summary>
        /// The links a notice offers; its link handlers pass on which one was clicked.
        /// </summary>
        public enum LinkType
        {
            LINK_NONE,
            LINK_MORE_INFO
        }

        #endregion

        #region Members

        private const double STEP = 0.1;
        private readonly Timer mTimer = new Timer();
        private float mMaxOpacity = 1.0f;
        private int mWindowLifetime = 3000;
        private int mFading = 0;

        #endregion

        #region Constructor

        public FadingForm()
        {
            mTimer.Interval = 50;
            mTimer.Tick += new EventHandler(mTimer_Tick);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Opacity the window fades in to.
        /// </summary>
        [DefaultValue(1.0f)]
        public float MaxOpacity
        {
            get { return mMaxOpacity; }
            set { mMaxOpacity = value; }
        }

        /// <summary>
        /// Milliseconds the window stays fully shown before it fades out.
        /// </summary>
        [DefaultValue(3000)]
        public int WindowLifetime
        {
            get { return mWindowLifetime; }
            set { mWindowLifetime = value; }
        }

        /// <summary>
        /// What the first and second link of the notice stand for.
        /// </summary>
        public LinkType Link1Type { get; set; }
        public LinkType Link2Type { get; set; }

        #endregion

        #region Fading

        /// <summary>
        /// Fades the window in from transparent; it fades out after WindowLifetime.
        /// </summary>
        public void FadeIn()
        {
            Opacity = 0;
            mFading = 1;
            mTimer.Interval = 50;
            mTimer.Start();
        }

        /// <summary>
        /// Fades the window out and hides it.
        /// </summary>
        public void FadeOut()
        {
            mFading = -1;
            mTimer.Interval = 50;
            mTimer.Start();
        }

        /// <summary>
        /// Shows the window fully and keeps it until it is hidden.
        /// </summary>
        public void Persist()
        {
            mTimer.Stop();
            Opacity = mMaxOpacity;
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            if (mFading > 0)
            {
                Opacity = Math.Min(mMaxOpacity, Opacity + STEP);
                if (Opacity >= mMaxOpacity)
                {
                    // Fully shown: wait out the lifetime, then fade out.
                    mFading = 0;
                    mTimer.Interval = Math.Max(1, mWindowLifetime);
                }
            }
            else if (mFading == 0)
            {
                if (Bounds.Contains(Cursor.Position))
                {
                    return;
                }
                FadeOut();
            }
            else
            {
                Opacity = Math.Max(0, Opacity - STEP);
                if (Opacity <= 0)
                {
                    mTimer.Stop();
                    Hide();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                mTimer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
