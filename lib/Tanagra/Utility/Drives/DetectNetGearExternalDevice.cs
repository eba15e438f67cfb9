namespace Tanagra.Utility
{
    /// <summary>
    /// Detector of NETGEAR's external drives (USB vendor ID 0846).
    /// </summary>
    public class DetectNetGearExternalDevice : DetectExternalDevice
    {
        public DetectNetGearExternalDevice(Branding.NameType nameType, bool displayShield)
            : base(nameType, displayShield)
        {
            mValidVids.Add("0846");
        }
    }
}
