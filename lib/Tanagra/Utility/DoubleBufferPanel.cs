using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A panel that paints through a back buffer, so its custom drawing does not flicker.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            UpdateStyles();
        }
    }
}
