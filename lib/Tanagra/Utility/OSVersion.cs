using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// Which operating system the program runs on, and whether it is supported.
    /// </summary>
    public static class OSVersion
    {
        /// <summary>
        /// The systems the program tells apart; spellings of one system are aliases.
        /// </summary>
        public enum OSType
        {
            Unknown,
            XP,
            Vista, OS_VISTA = Vista,
            Windows7,
            Unix
        }

        /// <summary>
        /// The running system: the Windows release by its NT version, or Unix (Linux, Mono).
        /// </summary>
        public static OSType GetOSVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Unix || os.Platform == PlatformID.MacOSX)
            {
                return OSType.Unix;
            }
            if (os.Platform != PlatformID.Win32NT)
            {
                return OSType.Unknown;
            }
            if (os.Version.Major == 5 && os.Version.Minor > 0)
            {
                return OSType.XP;
            }
            if (os.Version.Major == 6 && os.Version.Minor == 0)
            {
                return OSType.Vista;
            }
            return os.Version.Major >= 6 ? OSType.Windows7 : OSType.Unknown;
        }

        /// <summary>
        /// True on Windows XP or later and on Unix.
        /// </summary>
        public static bool IsSupportedOS()
        {
            return GetOSVersion() != OSType.Unknown;
        }
    }
}
