namespace Tanagra.Utility
{
    /// <summary>
    /// An external device found by a detector or chosen as a destination: its kind
    /// ("ExternalHardDrive", "USBKey", "NasDevice"), where it is (the drive's root), its name,
    /// its free bytes and its USB vendor ID (four upper-case hex digits, empty when unknown).
    /// </summary>
    public class ExternalDeviceProperties
    {
        #region Members

        private string mDeviceType;
        private string mLocation;
        private string mFriendlyName;
        private long mFreeSpace;
        private string mVID = string.Empty;

        #endregion

        public ExternalDeviceProperties(string deviceType, string location, string friendlyName, long freeSpace)
        {
            mDeviceType = deviceType;
            mLocation = location;
            mFriendlyName = friendlyName;
            mFreeSpace = freeSpace;
        }

        #region Properties

        public string DeviceType
        {
            get { return mDeviceType; }
        }

        public string Location
        {
            get { return mLocation; }
        }

        public string FriendlyName
        {
            get { return mFriendlyName; }
        }

        public string VID
        {
            get { return mVID; }
            set { mVID = value; }
        }

        #endregion
    }
}
