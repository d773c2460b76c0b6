/*
 * Unit tests of the localized strings. They check that English fills every public property and
 * that another language falls back to English for what it lacks. They also check that the install
 * language is read from an installer's registry value, and how sizes are formatted.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using ReminderSystem.Localization;
using Xunit;

namespace ReminderSystem.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// The texts under test: every public instance property of the resources class, read by
        /// reflection.
        /// </summary>
        private static readonly PropertyInfo[] texts = typeof(ReminderSystemLocalizedResources).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        [Fact]
        public void EnglishHasEveryText()
        {
            ReminderSystemLocalizedResources en = ReminderSystemLocalizedResources.LoadLocalizedResource("en");

            // Guards against an empty property list, on which Assert.All would pass without
            // checking anything.
            Assert.NotEmpty(texts);
            Assert.All(texts, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(en)), p.Name));
        }

        [Fact]
        public void AnotherLanguageTakesWhatItLacksFromEnglish()
        {
            ReminderSystemLocalizedResources en = ReminderSystemLocalizedResources.LoadLocalizedResource("en");
            ReminderSystemLocalizedResources ru = ReminderSystemLocalizedResources.LoadLocalizedResource("ru");

            // Gb is translated in Russian, while GbFull equals the English text, which shows the
            // fallback.
            Assert.Equal("ГБ", ru.Gb);
            Assert.Equal(en.GbFull, ru.GbFull);
            Assert.All(texts, p => Assert.NotNull(p.GetValue(ru)));
        }

        [Fact]
        public void TheInstallLanguageComesFromTheInstallersRegistryValue()
        {
            const string keyName = @"SOFTWARE\Registry Mechanic";
            // The key is removed before and after the test, with false so that a missing key
            // raises no error; writing under HKLM needs administrator rights.
            Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            try
            {
                Assert.Equal("en", ReminderSystemLocalizedResources.GetLanguageFromInstall());
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                {
                    Assert.Equal("en", ReminderSystemLocalizedResources.GetLanguageFromInstall());
                    // The value works as a number or as a numeric string and is taken as a Windows
                    // locale ID: 1049 gives ru, 1031 gives de.
                    key.SetValue("ProduceInstallLanguage", 1049);
                    Assert.Equal("ru", ReminderSystemLocalizedResources.GetLanguageFromInstall());
                    key.SetValue("ProduceInstallLanguage", "1031");
                    Assert.Equal("de", ReminderSystemLocalizedResources.GetLanguageFromInstall());
                }
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            }
        }

        [Fact]
        public void SizesAreShownInTheLanguagesUnits()
        {
            ReminderSystemLocalizedResources ru = ReminderSystemLocalizedResources.LoadLocalizedResource("ru");

            // Bytes stay whole below 1 KB. 1536 is 1.5 KB, written with the current culture's
            // decimal separator. 2048 GB stays in GB.
            Assert.Equal("0 Б", ru.FormatSize(0));
            Assert.Equal("512 Б", ru.FormatSize(512));
            Assert.Equal(1.5.ToString("0.##") + " КБ", ru.FormatSize(1536));
            Assert.Equal("3 ГБ", ru.FormatSize(3L << 30));
            Assert.Equal("2048 ГБ", ru.FormatSize(2048L << 30));
        }
    }
}
