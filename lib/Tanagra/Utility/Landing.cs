using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// Opens the vendor's web pages in the user's browser.
    /// </summary>
    public static class Landing
    {
        public enum PageType
        {
            PrivacyPolicy
        }

        /// <summary>
        /// Opens the page; its address is the setting Servers/&lt;page&gt;Url of BackMeUp.xml
        /// (e.g. PrivacyPolicyUrl). A page without an address is logged and not opened.
        /// </summary>
        public static void DoRedirectLanding(PageType page)
        {
            string url = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, "Servers", page + "Url", String.Empty);
            if (url.Length == 0)
            {
                DBG.ERROR("### Landing::DoRedirectLanding() - no address for " + page);
                return;
            }
            InternetBrowser.LaunchBrowser(url);
        }
    }
}
