/*
 * Checks that XMLSettings values survive a write and reread through an XML file, and checks the
 * Branding singleton's name, language, image and colour lookups.
 */
using System;
using System.IO;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsWrittenAreReadBackFromTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The reread below passes an empty first argument and still finds every value, so
                // the file path alone locates them.
                XMLSettings.Settings settings = new XMLSettings.Settings("User's Rule options", file);
                settings.SaveSettingStr("Instance", "User Name", "My plan");
                settings.SaveSettingInt("ProviderSettings", "revisions", 4);
                // Saving "User Name" again replaces its value, so the section ends with two keys,
                // ".doc" second.
                settings.SaveSettingStr("Instance", "User Name", "Renamed");
                settings.SaveSettingStr("Instance", ".doc", "Word document,True");

                XMLSettings.Settings reread = new XMLSettings.Settings(String.Empty, file);
                Assert.Equal("Renamed", reread.GetSettingStr("Instance", "User Name", null));
                Assert.Equal(4, reread.GetSettingInt("ProviderSettings", "revisions", 0));
                // A missing key yields the default given.
                Assert.Equal("none", reread.GetSettingStr("Instance", "missing", "none"));
                string[,] all = reread.GetSettingAll("Instance");
                Assert.Equal(2, all.GetLength(0));
                Assert.Equal(".doc", all[1, 0]);
                Assert.Equal("Word document,True", all[1, 1]);
                // An unknown section yields null rather than an empty array.
                Assert.Null(reread.GetSettingAll("NoSuchSection"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BrandingFindsEverySpellingAndFallsBackToTheProductName()
        {
            Branding b = Branding.Instance;
            Assert.Equal("Gartelix Backup", b.GetName(Branding.NameType.PRODUCT));
            // The Av name falls back to the product name.
            Assert.Equal("Gartelix Backup", b.GetName(Branding.NameType.Av));
            Assert.Equal("Gartelix", b.GetName(Branding.NameType.ShortCompanyContractedName));
            // These two provider types resolve to the same name.
            Assert.Equal(b.GetName(Branding.ProviderType.Online), b.GetName(Branding.ProviderType.MOZY));
            Assert.Equal("en-US", b.Language);
            Assert.NotNull(b.GetImage(Branding.ImageType.TopPanel));
            // An unset colour comes back as Color.Empty.
            Assert.Equal(System.Drawing.Color.Empty, b.GetColor(Branding.ColorType.ProgressBar));
        }
    }
}
