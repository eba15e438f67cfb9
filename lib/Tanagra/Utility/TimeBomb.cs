using System;
using System.Globalization;

namespace Tanagra.Utility
{
    /// <summary>
    /// The trial clock: the trial runs TRIAL_DAYS from the first run, whose date is kept in the
    /// Session settings (Trial/FirstRun). A first-run date that cannot be read or lies in the
    /// future counts as long past, so editing it cannot lengthen the trial.
    /// </summary>
    public static class TimeBomb
    {
        #region Members

        public const int TRIAL_DAYS = 30;
        private const string SECTION = "Trial";
        private const string KEY = "FirstRun";
        private static readonly object mLock = new object();

        #endregion

        #region Clock

        private static DateTime FirstRun()
        {
            lock (mLock)
            {
                ConfigManager cm = ConfigManager.Instance;
                string stored = cm.GetSettingStr(ConfigManager.ConfigFile.Session, SECTION, KEY, String.Empty);
                if (stored == String.Empty)
                {
                    DateTime now = DateTime.Now;
                    cm.SaveSettingStr(ConfigManager.ConfigFile.Session, SECTION, KEY, now.ToString("o", CultureInfo.InvariantCulture));
                    return now;
                }
                DateTime first;
                if (!DateTime.TryParse(stored, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out first) || first > DateTime.Now)
                {
                    DBG.WARNING("*** TimeBomb::FirstRun() - unusable first-run date " + stored);
                    return DateTime.MinValue;
                }
                return first;
            }
        }

        private static DateTime Expiration()
        {
            DateTime first = FirstRun();
            return first == DateTime.MinValue ? first : first.AddDays(TRIAL_DAYS);
        }

        /// <summary>
        /// True once the trial period is over.
        /// </summary>
        public static bool Expired()
        {
            return DateTime.Now >= Expiration();
        }

        /// <summary>
        /// Time left in the trial; negative after it expired.
        /// </summary>
        public static TimeSpan RemainingTime()
        {
            DateTime end = Expiration();
            return end == DateTime.MinValue ? TimeSpan.FromDays(-TRIAL_DAYS) : end - DateTime.Now;
        }

        /// <summary>
        /// When the trial ends, in the invariant culture's format.
        /// </summary>
        public static string ExpirationDate()
        {
            return Expiration().ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
