using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// Lets a folder dialog start at a shell folder given by its CSIDL number.
    /// </summary>
    public static class FolderBrowserDialogEx
    {
        /// <summary>
        /// Shell folder numbers (CSIDL); Environment.SpecialFolder uses the same numbers.
        /// </summary>
        public enum CsIdl
        {
            /// <summary>The computer: every drive.</summary>
            DRIVES = 0x0011
        }

        public static void SetRootFolder(Vista.Api.FolderBrowserDialog dialog, CsIdl folder)
        {
            dialog.RootFolder = (Environment.SpecialFolder)folder;
        }
    }
}
