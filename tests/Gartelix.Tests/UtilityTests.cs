/*
 * Checks byte formatting, the trial period and the single-instance guard. The trial test
 * overwrites the shared Session setting "FirstRun" and puts the saved value back in finally. The
 * instance test uses a fresh id, so no other process or test holds it.
 */
using System;
using System.Globalization;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void FormatterPicksTheLargestUnitAtOrAboveOne()
        {
            Formatter f = Formatter.Instance;
            Assert.Equal("512 bytes", f.BytesToKBMBGB(512));
            // 1536 / 1024 = 1.5 KB, written with the current culture's decimal separator.
            Assert.Equal((1.5).ToString(CultureInfo.CurrentCulture) + " KB", f.BytesToKBMBGB(1536));
            Assert.Equal("1 MB", f.BytesToKBMBGB(1024 * 1024));
            // 5UL keeps the product from overflowing int, since 5 × 1024³ is above its range.
            Assert.Equal("5 GB", f.BytesToKBMBGB(5UL * 1024 * 1024 * 1024));
        }

        [Fact]
        public void TrialExpiresAfterItsDaysAndAFutureStartDoesNotExtendIt()
        {
            ConfigManager cm = ConfigManager.Instance;
            string saved = cm.GetSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", String.Empty);
            try
            {
                cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", DateTime.Now.AddDays(-2).ToString("o"));
                Assert.False(TimeBomb.Expired());
                // Started two days ago, the time left is a little under TRIAL_DAYS − 2 days, and
                // Days truncates it. With 30 trial days that is 27 days and some hours, so Days is
                // 27.
                Assert.Equal(TimeBomb.TRIAL_DAYS - 3, TimeBomb.RemainingTime().Days);

                cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", DateTime.Now.AddDays(-TimeBomb.TRIAL_DAYS - 1).ToString("o"));
                Assert.True(TimeBomb.Expired());
                Assert.True(TimeBomb.RemainingTime() < TimeSpan.Zero);

                // A start date in the future counts as expired rather than giving more time.
                cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", DateTime.Now.AddYears(5).ToString("o"));
                Assert.True(TimeBomb.Expired());
            }
            finally
            {
                cm.SaveSettingStr(ConfigManager.ConfigFile.Session, "Trial", "FirstRun", saved);
            }
        }

        [Fact]
        public void ASecondInstanceOfTheSameIdIsRefusedUntilTheFirstEnds()
        {
            string id = "GartelixTest" + Guid.NewGuid().ToString("N");
            using (SingleInstance first = new SingleInstance(id))
            {
                Assert.True(first.IsSingleInstance);
                using (SingleInstance second = new SingleInstance(id))
                {
                    Assert.False(second.IsSingleInstance);
                }
            }
            // Once the first holder is disposed, the same id is free again.
            using (SingleInstance again = new SingleInstance(id))
            {
                Assert.True(again.IsSingleInstance);
            }
        }
    }
}
