using System;
using System.Net;
using System.Text;

namespace Tanagra.Utility
{
    /// <summary>
    /// An error or feedback report: what the user wrote, the exception if any, and the program and
    /// system it came from. Submit posts it as text to the address in BackMeUp settings
    /// ErrorReport/URL; without one, or when the post fails, Submit throws.
    /// </summary>
    public class ErrorReport
    {
        #region Constructors

        public ErrorReport()
        {
        }

        public ErrorReport(Exception exception)
        {
            Exception = exception;
        }

        #endregion

        #region Properties

        public Exception Exception { get; private set; }

        /// <summary>
        /// What the user wrote into the report window.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The user's description as sent.
        /// </summary>
        public string UserDescription { get; set; }

        #endregion

        #region Submit

        public void Submit()
        {
            string url = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, "ErrorReport", "URL", String.Empty);
            if (url == String.Empty)
            {
                throw new InvalidOperationException("No error report address is set up");
            }
            DBG.INFO("ErrorReport::Submit() - " + url);
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.UploadString(url, ToString());
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Product: " + Branding.Instance.GetName(Branding.NameType.ProductName) + " " + VersionInfo.GetBuildVersion());
            sb.AppendLine("OS: " + Environment.OSVersion + " (" + OSVersion.GetOSVersion() + ")");
            sb.AppendLine("Time: " + DateTime.Now.ToString("u"));
            sb.AppendLine("Description: " + (UserDescription ?? Description));
            if (Exception != null)
            {
                sb.AppendLine("Exception: " + Exception);
            }
            return sb.ToString();
        }

        #endregion
    }
}
