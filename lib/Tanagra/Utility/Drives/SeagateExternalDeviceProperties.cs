namespace Tanagra.Utility
{
    /// <summary>
    /// A device that the dashboard service reported, with its product ID and serial number.
    /// </summary>
    public class SeagateExternalDeviceProperties : ExternalDeviceProperties
    {
        private string mPID;
        private string mSerialNo;

        public SeagateExternalDeviceProperties(string deviceType, string location, string description, long freeSpace,
            string pid, string vid, string serialNo)
            : base(deviceType, location, description, freeSpace)
        {
            mPID = pid;
            VID = vid;
            mSerialNo = serialNo;
        }
    }
}
