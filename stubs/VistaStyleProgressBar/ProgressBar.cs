// Stand-in for VistaStyleProgressBar (an outside control library): a progress bar with a coloured, glossy fill.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VistaStyleProgressBar
{
    /// <summary>
    /// Shows Value between MinValue and MaxValue as a bar filled from the left in StartColor,
    /// lighter at the top; a value outside the range shows as the nearer end.
    /// </summary>
    public class ProgressBar : Control
    {
        #region Fields

        private ulong mMinValue = 0;
        private ulong mMaxValue = 100;
        private ulong mValue = 0;
        private Color mStartColor = Color.FromArgb(0, 211, 40);

        #endregion

        public ProgressBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        public ulong MinValue
        {
            get { return mMinValue; }
            set { mMinValue = value; Invalidate(); }
        }

        public ulong MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; Invalidate(); }
        }

        public ulong Value
        {
            get { return mValue; }
            set { mValue = value; Invalidate(); }
        }

        public Color StartColor
        {
            get { return mStartColor; }
            set { mStartColor = value; Invalidate(); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            double part = mMaxValue <= mMinValue ? 0
                : (Math.Min(Math.Max(mValue, mMinValue), mMaxValue) - mMinValue) / (double)(mMaxValue - mMinValue);
            int fill = (int)(bounds.Width * part);
            using (SolidBrush back = new SolidBrush(Color.FromArgb(64, Color.Black)))
            {
                e.Graphics.FillRectangle(back, bounds);
            }
            if (fill > 0)
            {
                Rectangle bar = new Rectangle(0, 0, fill, bounds.Height);
                using (LinearGradientBrush brush = new LinearGradientBrush(bar, ControlPaint.Light(mStartColor), mStartColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, bar);
                }
            }
            e.Graphics.DrawRectangle(Pens.Gray, bounds);
        }

        #endregion
    }
}
