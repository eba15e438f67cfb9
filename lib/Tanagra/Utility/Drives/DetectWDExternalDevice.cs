namespace Tanagra.Utility
{
    /// <summary>
    /// Detector of WD's external drives (USB vendor ID 1058). Before each look it has the
    /// remote-core service start collecting WD drive information.
    /// </summary>
    public class DetectWDExternalDevice : DetectExternalDevice
    {
        /// <summary>
        /// Starts the WD drive information of the remote-core service; false when it does not run.
        /// </summary>
        public delegate bool StartWDDriveInfoDelegate();

        private StartWDDriveInfoDelegate mStartWDDriveInfo;

        public DetectWDExternalDevice(Branding.NameType nameType, bool displayShield, StartWDDriveInfoDelegate startWDDriveInfo)
            : base(nameType, displayShield)
        {
            mStartWDDriveInfo = startWDDriveInfo;
            mValidVids.Add("1058");
        }

        public override bool IsConnected()
        {
            if (!mStartWDDriveInfo())
            {
                DBG.INFO("DetectWDExternalDevice::IsConnected() - No WD drive information, using the drive list");
            }
            return base.IsConnected();
        }
    }
}
