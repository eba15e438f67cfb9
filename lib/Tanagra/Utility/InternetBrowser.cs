using System;
using System.Diagnostics;

namespace Tanagra.Utility
{
    /// <summary>
    /// Opens web pages in the user's browser.
    /// </summary>
    public static class InternetBrowser
    {
        /// <summary>
        /// Opens the URL in the desktop's browser (xdg-open on Linux, the shell elsewhere);
        /// a failure is logged, not thrown.
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            try
            {
                DBG.INFO("InternetBrowser::LaunchBrowser() - " + url);
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Process.Start(new ProcessStartInfo("xdg-open") { Arguments = "\"" + url.Replace("\"", "%22") + "\"", UseShellExecute = false });
                }
                else
                {
                    Process.Start(url);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### InternetBrowser::LaunchBrowser() - " + url + " - " + ex.Message);
            }
        }
    }
}
