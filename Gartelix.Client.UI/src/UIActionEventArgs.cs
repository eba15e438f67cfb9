using System;
using Tanagra.Utility;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// Carries the action chosen on the main window's backup button and the drive it applies to.
    /// </summary>
    public class UIActionEventArgs : EventArgs
    {
        #region Data members
        private UIAction mAction;
        private DriveItem mDrive;
        #endregion

        #region Constructor
        public UIActionEventArgs(UIAction action, DriveItem drive)
        {
            mAction = action;
            mDrive = drive;
        }
        #endregion

        #region Properties
        public UIAction EnumUIAction
        {
            get { return mAction; }
        }

        /// <summary>
        /// The selected drive; null when no drive is selected.
        /// </summary>
        public DriveItem Drive
        {
            get { return mDrive; }
        }

        /// <summary>
        /// The selected drive's destination path, or null when no drive is selected.
        /// </summary>
        public string Destination
        {
            get { return (mDrive == null) ? null : mDrive.Destination; }
        }
        #endregion
    }
}
