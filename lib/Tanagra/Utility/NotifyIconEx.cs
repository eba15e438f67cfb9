using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// Raised when the user clicks a balloon; id is the one given to ShowBalloon.
    /// </summary>
    public delegate void BalloonClickHandler(object sender, Guid id);

    /// <summary>
    /// The tray icon with balloons that carry an id, so a click on a balloon tells which notice
    /// it was.
    /// </summary>
    public class NotifyIconEx : IDisposable
    {
        #region Enums

        /// <summary>
        /// The balloon's icon.
        /// </summary>
        public enum NotifyInfoFlags
        {
            None, Info, Warning, Error
        }

        #endregion

        #region Members

        private readonly NotifyIcon mIcon = new NotifyIcon();
        private Guid mBalloonId = Guid.Empty;

        #endregion

        #region Constructor

        public NotifyIconEx()
        {
            mIcon.BalloonTipClicked += delegate { if (BalloonClick != null) BalloonClick(this, mBalloonId); };
        }

        #endregion

        #region Properties and events

        public Icon Icon
        {
            get { return mIcon.Icon; }
            set { mIcon.Icon = value; }
        }

        /// <summary>
        /// The tip shown over the icon; the desktop allows at most 63 characters.
        /// </summary>
        public string Text
        {
            get { return mIcon.Text; }
            set { mIcon.Text = value; }
        }

        public bool Visible
        {
            get { return mIcon.Visible; }
            set { mIcon.Visible = value; }
        }

        public ContextMenu ContextMenu
        {
            get { return mIcon.ContextMenu; }
            set { mIcon.ContextMenu = value; }
        }

        public event EventHandler DoubleClick
        {
            add { mIcon.DoubleClick += value; }
            remove { mIcon.DoubleClick -= value; }
        }

        public event BalloonClickHandler BalloonClick;

        #endregion

        #region Balloon

        /// <summary>
        /// Shows a balloon for timeout milliseconds (0: the shortest time the desktop allows).
        /// </summary>
        public void ShowBalloon(string caption, string text, NotifyInfoFlags flags, int timeout, Guid id)
        {
            mBalloonId = id;
            ToolTipIcon icon = flags == NotifyInfoFlags.Info ? ToolTipIcon.Info
                : flags == NotifyInfoFlags.Warning ? ToolTipIcon.Warning
                : flags == NotifyInfoFlags.Error ? ToolTipIcon.Error : ToolTipIcon.None;
            mIcon.ShowBalloonTip(timeout, caption, text, icon);
        }

        public void Dispose()
        {
            mIcon.Dispose();
        }

        #endregion
    }
}
