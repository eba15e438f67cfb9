namespace Tanagra.Utility
{
    /// <summary>
    /// A drive offered as a backup destination: the drive, its name (root path or device
    /// location), the text shown for it and its label.
    /// </summary>
    public class DriveItem
    {
        #region Members

        private MDriveInfo mDrive;
        private string mDriveName;
        private string mDriveDescription;
        private string mDriveLabel;

        #endregion

        #region Construction

        /// <summary>
        /// A drive whose label is the drive's own volume label.
        /// </summary>
        public DriveItem(MDriveInfo drive, string driveName, string driveDescription)
            : this(drive, driveName, driveDescription, drive.Label)
        {
        }

        public DriveItem(MDriveInfo drive, string driveName, string driveDescription, string driveLabel)
        {
            mDrive = drive;
            mDriveName = driveName;
            mDriveDescription = driveDescription;
            mDriveLabel = driveLabel;
        }

        #endregion

        #region Properties

        public MDriveInfo Drive
        {
            get { return mDrive; }
        }

        public string DriveName
        {
            get { return mDriveName; }
        }

        public string DriveDescription
        {
            get { return mDriveDescription; }
        }

        public string DriveLabel
        {
            get { return mDriveLabel; }
        }

        /// <summary>
        /// Free bytes of the drive now.
        /// </summary>
        public ulong DriveFreeSpace
        {
            get { return mDrive.FreeSpace; }
        }

        public MDriveInfo.DeviceType DriveType
        {
            get { return mDrive.DriveType; }
        }

        /// <summary>
        /// Folder in which backups on this drive are made: the drive's root, ending with a
        /// separator.
        /// </summary>
        public string Destination
        {
            get { return mDrive.Name; }
        }

        #endregion
    }
}
