namespace Tanagra.Utility
{
    /// <summary>
    /// Detector of Buffalo's external drives (USB vendor ID 0411).
    /// </summary>
    public class DetectBuffaloExternalDevice : DetectExternalDevice
    {
        public DetectBuffaloExternalDevice(Branding.NameType nameType, bool displayShield)
            : base(nameType, displayShield)
        {
            mValidVids.Add("0411");
        }
    }
}
