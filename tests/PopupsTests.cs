/*
 * Tests for parsing popup command-line arguments and for popup settings that go through the
 * settings file. The constructor deletes the file and reloads, so every test starts from
 * ReminderSettings.Current at its defaults. The shared xUnit collection keeps these tests from
 * running in parallel with others that touch the same file.
 */
using System;
using System.IO;
using ReminderSystem.Popups;
using ReminderSystem.Reminders;
using Xunit;

namespace ReminderSystem.Tests
{
    [Collection("Settings file")]
    public class PopupsTests
    {
        public PopupsTests()
        {
            // Creating the directory first lets File.Delete and later saves work on a machine
            // where it does not exist yet. File.Delete throws for a missing directory but not for
            // a missing file.
            Directory.CreateDirectory(Path.GetDirectoryName(ReminderSettings.FilePath));
            File.Delete(ReminderSettings.FilePath);
            ReminderSettings.ReloadCurrent();
        }

        [Fact]
        public void PopupArgumentsParseOnlyWhenEveryPartDoes()
        {
            PopupType type;
            long scanned, hiber;
            // The accepted shape is the program name, a PopupType name, then the two counts for
            // scanned and hiber, in that order.
            Assert.True(PopupsInfo.TryParseCommandLineArgs(new[] { "ReminderSystem", "Popup3_SomethingRemoved", "500", "200" }, out type, out scanned, out hiber));
            Assert.Equal(PopupType.Popup3_SomethingRemoved, type);
            Assert.Equal(500, scanned);
            Assert.Equal(200, hiber);

            // Each row breaks exactly one part: an undefined type name, a number instead of a
            // name, a missing count, a non-numeric count, and a wrong first argument.
            string[][] bad =
            {
                new[] { "ReminderSystem", "Popup9", "500", "200" },
                new[] { "ReminderSystem", "2", "500", "200" },
                new[] { "ReminderSystem", "Popup2", "500" },
                new[] { "ReminderSystem", "Popup2", "500", "lots" },
                new[] { "RegistryDirty", "Popup2", "500", "200" },
            };
            foreach (string[] args in bad)
            {
                Assert.False(PopupsInfo.TryParseCommandLineArgs(args, out type, out scanned, out hiber), string.Join(" ", args));
                // Even after an earlier successful parse, a failed one sets type back to
                // PopupNotSet rather than leaving the last value.
                Assert.Equal(PopupType.PopupNotSet, type);
            }
        }

        [Fact]
        public void ThePopupShownAndWhenAreReadBackFromTheFile()
        {
            DateTime shown = new DateTime(2026, 12, 14, 9, 15, 0);
            PopupsInfo.SetLastTimeShown(shown);
            PopupsInfo.SetLastShownPopup(PopupType.Popup2);
            // Reloading drops the in-memory settings, so the asserts see only what the two setters
            // wrote to the file.
            ReminderSettings.ReloadCurrent();

            Assert.Equal(shown, ReminderSettings.Current.PopupsSettings.LastTimeShown);
            Assert.Equal(PopupType.Popup2, ReminderSettings.Current.PopupsSettings.LastShownPopup);
        }

        [Fact]
        public void PopupsTurnedOffInTheFileAreSeenOnTheNextRequest()
        {
            Assert.False(ReminderSettings.Current.PopupsSettings.IsDisabledByUser);
            // A hand-written file that holds only this one element must still load, with every
            // other setting left at its default.
            File.WriteAllText(ReminderSettings.FilePath,
                "<ReminderSettings><PopupsSettings><IsDisabledByUser>true</IsDisabledByUser></PopupsSettings></ReminderSettings>");
            ReminderSettings.ReloadCurrent();

            Assert.True(ReminderSettings.Current.PopupsSettings.IsDisabledByUser);
        }
    }
}
