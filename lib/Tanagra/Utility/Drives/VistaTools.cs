using System;
using System.Security.Principal;

namespace Tanagra.Utility
{
    /// <summary>
    /// User Account Control queries. On a Unix host there is no UAC: elevated means root.
    /// </summary>
    public static class VistaTools
    {
        /// <summary>
        /// Kind of the process token, as Windows numbers them.
        /// </summary>
        public enum TOKEN_ELEVATION_TYPE
        {
            DEFAULT_TOKEN = 1,
            FULL_TOKEN = 2,
            LIMITED_TOKEN = 3
        }

        /// <summary>
        /// True on Windows Vista or later, where User Account Control exists.
        /// </summary>
        public static bool IsReallyVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// True when the process runs with administrator rights (as root on a Unix host).
        /// </summary>
        public static bool IsElevated()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return Environment.UserName == "root";
            }
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// FULL_TOKEN when elevated, LIMITED_TOKEN otherwise.
        /// </summary>
        public static TOKEN_ELEVATION_TYPE GetElevationType()
        {
            return IsElevated() ? TOKEN_ELEVATION_TYPE.FULL_TOKEN : TOKEN_ELEVATION_TYPE.LIMITED_TOKEN;
        }
    }
}
