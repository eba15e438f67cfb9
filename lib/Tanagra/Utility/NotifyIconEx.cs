using System;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// Raised when the user clicks a balloon; id is the one given to ShowBalloon.
    /// </summary>
    public delegate void BalloonClickHandler(object sender, Guid id);

    /// <summary>
    /// The tray icon with balloons that carry an id, so a click on a balloon tells which notice
    /// it was. Icon, text, menu and visibility are set on <see cref="Icon"/>.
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

        /// <summary>
        /// The wrapped tray icon.
        /// </summary>
        public NotifyIcon Icon
        {
            get { return mIcon; }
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
