namespace Tanagra.Utility
{
    /// <summary>
    /// Detector of Lexar's external drives (USB vendor ID 05DC).
    /// </summary>
    public class DetectLexarExternalDevice : DetectExternalDevice
    {
        public DetectLexarExternalDevice(Branding.NameType nameType, bool displayShield)
            : base(nameType, displayShield)
        {
            mValidVids.Add("05DC");
        }
    }
}
