namespace Gartelix.Common
{
    /// <summary>
    /// A drive's USB sleep timeout. Each value is the timeout in seconds that the drive adapter
    /// takes and gives back; Unknown and Error are never sent to a drive.
    /// </summary>
    public enum DiskPowerState
    {
        Error = -2,
        Unknown = -1,
        Off = 0,
        Sleep15Minutes = 900,
        Sleep30Minutes = 1800,
        AlwaysOn = 64800
    }
}
