using System;
using Microsoft.Win32;

namespace Tanagra.Utility
{
    /// <summary>
    /// Finds the mail programs whose messages a backup can take.
    /// </summary>
    public static class OLUtility
    {
        /// <summary>
        /// True when Windows Mail is installed (its key in the machine's registry).
        /// </summary>
        public static bool IsWindowsMailInstalled()
        {
            return HasKey(@"SOFTWARE\Microsoft\Windows Mail");
        }

        /// <summary>
        /// True when Outlook is installed (registered as a program).
        /// </summary>
        public static bool IsOutlookInstalled()
        {
            return HasKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE");
        }

        private static bool HasKey(string name)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(name))
                {
                    return key != null;
                }
            }
            catch (Exception ex)
            {
                DBG.WARNING("OLUtility::HasKey() - " + name + " - " + ex.Message);
                return false;
            }
        }
    }
}
