/*
 * Paints the panel background as a linear gradient between two colors, in vertical or diagonal
 * mode; each property setter invalidates the panel so a change repaints at once.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tanagra.DataClad.UI
{
    /// <summary>
    /// A panel whose background runs from Color1 to Color2, top to bottom or corner to corner.
    /// </summary>
    public class GradientPanel : Panel
    {
        /// <summary>
        /// VERTICAL and DIAG are other names for the same two values, 0 and 1.
        /// </summary>
        public enum GRADIENTDIR
        {
            GRADIENT_TOP_DOWN,
            VERTICAL = GRADIENT_TOP_DOWN,
            BottomRight,
            DIAG = BottomRight
        }

        #region Members

        private Color mColor1 = Color.White;
        private Color mColor2 = Color.White;
        private GRADIENTDIR mGradientDir = GRADIENTDIR.GRADIENT_TOP_DOWN;

        #endregion

        public GradientPanel()
        {
            // ResizeRedraw repaints the whole gradient on each resize so it stretches to the new
            // size; double buffering keeps that repaint from flickering.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color Color1
        {
            get { return mColor1; }
            set { mColor1 = value; Invalidate(); }
        }

        public Color Color2
        {
            get { return mColor2; }
            set { mColor2 = value; Invalidate(); }
        }

        public GRADIENTDIR GradientDir
        {
            get { return mGradientDir; }
            set { mGradientDir = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A LinearGradientBrush cannot be built on a rectangle with zero width or height, so a
            // collapsed panel paints nothing.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
            {
                return;
            }
            // Any value other than BottomRight gives the top-to-bottom gradient.
            LinearGradientMode mode = mGradientDir == GRADIENTDIR.BottomRight
                ? LinearGradientMode.ForwardDiagonal : LinearGradientMode.Vertical;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, mColor1, mColor2, mode))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
