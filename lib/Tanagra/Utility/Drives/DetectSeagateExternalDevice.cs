using System.Collections;

namespace Tanagra.Utility
{
    /// <summary>
    /// Detector of Seagate's external drives (USB vendor ID 0BC2). It asks the dashboard service
    /// for its drives; when the service cannot answer, it lists the removable drives.
    /// </summary>
    public class DetectSeagateExternalDevice : DetectExternalDevice
    {
        /// <summary>
        /// Windows service name of the dashboard service.
        /// </summary>
        private const string SERVICE_NAME = "GartelixDashboardService";

        private GetPidVidFromServiceDelegate mGetPidVidFromService;

        public DetectSeagateExternalDevice(Branding.NameType nameType, bool displayShield, GetPidVidFromServiceDelegate getPidVidFromService)
            : base(nameType, displayShield)
        {
            mGetPidVidFromService = getPidVidFromService;
            mValidVids.Add("0BC2");
        }

        protected override ArrayList FindDevices()
        {
            Hashtable devices = mGetPidVidFromService(SERVICE_NAME);
            if (devices == null)
            {
                DBG.INFO("DetectSeagateExternalDevice::FindDevices() - No answer from " + SERVICE_NAME + ", using the drive list");
                return base.FindDevices();
            }
            return new ArrayList(devices.Values);
        }
    }
}
