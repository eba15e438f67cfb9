using System;
using System.IO;

namespace Tanagra.Utility
{
    /// <summary>
    /// The OEM branding of the product, read from Branding.xml beside the program.
    /// </summary>
    public class Branding
    {
        #region Paths

        /// <summary>
        /// Folder of the product's data (instances, logs, settings) in the user's application data.
        /// </summary>
        public static string GetProductDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gartelix");
        }

        #endregion
    }
}
