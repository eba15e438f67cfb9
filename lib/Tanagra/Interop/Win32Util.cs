using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Interop
{
    /// <summary>
    /// Window helpers for borderless forms, done with WinForms on this host.
    /// </summary>
    public static class Win32Util
    {
        /// <summary>
        /// Lets go of the mouse; the window drag started by SendMessage follows the mouse itself,
        /// so nothing holds it here.
        /// </summary>
        public static bool ReleaseCapture()
        {
            return true;
        }

        /// <summary>
        /// Handles the one message the program sends: a left button press on the caption
        /// (WM_NCLBUTTONDOWN, HTCAPTION) moves the form with the mouse until the button is let go.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null || msg != (int)MessageType.WM_NCLBUTTONDOWN || wParam != (int)HitType.HTCAPTION)
            {
                return 0;
            }
            Point offset = new Point(Cursor.Position.X - form.Left, Cursor.Position.Y - form.Top);
            Timer timer = new Timer { Interval = 15 };
            timer.Tick += delegate
            {
                if ((Control.MouseButtons & MouseButtons.Left) == 0 || form.IsDisposed)
                {
                    timer.Dispose();
                    return;
                }
                form.Location = new Point(Cursor.Position.X - offset.X, Cursor.Position.Y - offset.Y);
            };
            timer.Start();
            return 0;
        }
    }
}
