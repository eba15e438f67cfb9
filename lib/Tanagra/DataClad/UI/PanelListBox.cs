/*
 * Scrolls a column of child panels and can outline itself: each control is docked as it is added,
 * and OnPaint draws the frame after the base painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.DataClad.UI
{
    /// <summary>
    /// A panel holding a list of item panels, framed by a border of Border pixels in SelectColor
    /// when DrawBorder is set; FillPanel docks the items to fill it.
    /// </summary>
    public class PanelListBox : Panel
    {
        #region Members

        private Color mSelectColor = Color.Black;
        private int mBorder = 1;
        private bool mDrawBorder;
        private bool mFillPanel;

        #endregion

        public PanelListBox()
        {
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Color SelectColor
        {
            get { return mSelectColor; }
            set { mSelectColor = value; Invalidate(); }
        }

        public int Border
        {
            get { return mBorder; }
            set { mBorder = value; Invalidate(); }
        }

        public bool DrawBorder
        {
            get { return mDrawBorder; }
            set { mDrawBorder = value; Invalidate(); }
        }

        public bool FillPanel
        {
            get { return mFillPanel; }
            // No repaint or re-dock happens here, so a change applies only to controls added
            // afterwards.
            set { mFillPanel = value; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Dock is set after the base call on every added control, so any Dock the caller gave
            // it is replaced.
            e.Control.Dock = mFillPanel ? DockStyle.Fill : DockStyle.Top;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mDrawBorder && mBorder > 0)
            {
                using (Pen pen = new Pen(mSelectColor, mBorder))
                {
                    // The pen is centred on the line, so insetting by half the width and shrinking
                    // by the whole width keeps the stroke inside; with Border 4 the rectangle
                    // starts at (2, 2) and spans Width - 4.
                    e.Graphics.DrawRectangle(pen, mBorder / 2, mBorder / 2, Width - mBorder, Height - mBorder);
                }
            }
        }
    }
}
