/*
 * Tests for the reminder side of the program. They check that each cleanup action starts a
 * companion process with its own argument, that per-kind reminder settings survive a save and
 * reload, that a deleted shortcut is matched to an uninstall registry entry, and that a startup
 * command line is reduced to an executable path. The constructor resets the settings file the same
 * way as the popup tests. Both classes are in one collection, so they never run at the same time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using ReminderSystem.Reminders;
using SearchHelper.StartupManager;
using SearchHelper.Uninstaller;
using Xunit;

namespace ReminderSystem.Tests
{
    [Collection("Settings file")]
    public class RemindersTests
    {
        public RemindersTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ReminderSettings.FilePath));
            File.Delete(ReminderSettings.FilePath);
            ReminderSettings.ReloadCurrent();
        }

        /// <summary>
        /// Polls every 100 ms for up to 30 seconds until the log has at least the given number of
        /// lines, because the started process writes it independently of this test. Returns those
        /// lines, or throws TimeoutException if they never appear.
        /// </summary>
        private static string[] WaitForLaunchLog(string log, int lines)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                string[] logged = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                if (logged.Length >= lines)
                    return logged;
                Thread.Sleep(100);
            }
            throw new TimeoutException("The companion stand-in did not log its start.");
        }

        [Fact]
        public void EachActionStartsTheCompanionWithItsOwnArgument()
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(CleanMyPcLauncher).Assembly.Location), "CleanMyPC.log");
            // Clearing the old log makes the line count start at zero, so line i+1 belongs to
            // action i.
            File.Delete(log);
            // The uninstall path contains spaces and embedded quotes to show how such a path is
            // passed on.
            Func<bool>[] actions =
            {
                CleanMyPcLauncher.ActionScanFiles, CleanMyPcLauncher.ActionScanRegistry, CleanMyPcLauncher.ActionScanAutorun,
                CleanMyPcLauncher.ActionScanPrivacyData, CleanMyPcLauncher.ActionEmptyRecycleBin,
                () => CleanMyPcLauncher.ActionUninstall("C:\\My \"Programs\\Foo Bar.lnk")
            };
            for (int i = 0; i < actions.Length; i++)
            {
                Assert.True(actions[i]());
                // Waiting for each line before the next action keeps the launches in order, so the
                // log lines follow the list order.
                WaitForLaunchLog(log, i + 1);
            }

            // The quotes from the path are gone and the path follows a tab after the token, whole,
            // spaces included.
            Assert.Equal(new[]
            {
                "/SilentScanFiles", "/SilentScanRegistry", "/SilentScanAutorun", "/SilentScanPrivacyData", "/SilentEmptyBin",
                "/SilentUninstall\tC:\\My Programs\\Foo Bar.lnk"
            }, File.ReadAllLines(log));
        }

        [Fact]
        public void AKindsOptOutAndLastShownTimeAreReadBackFromTheFile()
        {
            // A fresh file has no entry for a kind, so the lookup returns null rather than a
            // default entry.
            Assert.Null(ReminderSettings.Current.GetSettingsForType(ReminderType.RegistryDirty));

            DateTime shown = new DateTime(2026, 12, 1, 10, 30, 0);
            ReminderSettings.Current.TypedSettings.Add(new ReminderSettingsForType { CurrentType = ReminderType.RegistryDirty, IsDisabledByUser = true, LastTimeShown = shown });
            // This entry sets nothing, so after the round trip it should show the defaults: not
            // disabled and no last time.
            ReminderSettings.Current.TypedSettings.Add(new ReminderSettingsForType { CurrentType = ReminderType.FilesDeleted });
            ReminderSettings.Current.Save();
            ReminderSettings.ReloadCurrent();

            ReminderSettingsForType registry = ReminderSettings.Current.GetSettingsForType(ReminderType.RegistryDirty);
            Assert.True(registry.IsDisabledByUser);
            Assert.Equal(shown, registry.LastTimeShown);
            ReminderSettingsForType files = ReminderSettings.Current.GetSettingsForType(ReminderType.FilesDeleted);
            Assert.False(files.IsDisabledByUser);
            Assert.Null(files.LastTimeShown);
        }

        [Fact]
        public void ADeletedShortcutFindsItsProgramByName()
        {
            // Two entries are written under the current user. One has the shortcut's name apart
            // from case, and the other only contains that name.
            const string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(uninstall + @"\ReminderTestPartial"))
                key.SetValue("DisplayName", "Photo Viewer Plus Tools");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(uninstall + @"\ReminderTestExact"))
            {
                key.SetValue("DisplayName", "Photo Viewer Plus");
                key.SetValue("DisplayIcon", "\"C:\\Viewer\\viewer.exe\",0");
            }
            try
            {
                // The lookup picks the entry whose name matches the shortcut name ignoring case
                // over the entry that merely contains it, and returns that entry's DisplayIcon as
                // stored.
                ProgramInfo info = ScannerUninstallRegistry.GetUninstallObject(Path.Combine("Desktop", "photo viewer plus.lnk"));
                Assert.Equal("Photo Viewer Plus", info.DisplayName);
                Assert.Equal("\"C:\\Viewer\\viewer.exe\",0", info.DisplayIcon);
                // A shortcut name that is only part of an entry's name still finds that entry. A
                // name that matches nothing gives null.
                Assert.Equal("Photo Viewer Plus Tools", ScannerUninstallRegistry.GetUninstallObject(Path.Combine("Desktop", "Viewer Plus Tools.lnk")).DisplayName);
                Assert.Null(ScannerUninstallRegistry.GetUninstallObject(Path.Combine("Desktop", "Nothing Installed.lnk")));
            }
            finally
            {
                // Removing the keys in finally means later runs start without them, even when an
                // assert has failed.
                Registry.CurrentUser.DeleteSubKey(uninstall + @"\ReminderTestPartial");
                Registry.CurrentUser.DeleteSubKey(uninstall + @"\ReminderTestExact");
            }
        }

        [Fact]
        public void AStartCommandLineGivesTheExecutablePath()
        {
            // Setting the variable gives the %...% expansion a known value to check against.
            Environment.SetEnvironmentVariable("REMINDER_TEST_DIR", @"C:\Tools");
            // A quoted path keeps its spaces. An unquoted one ends where its executable extension
            // ends, so spaces before that point stay and the arguments after it are dropped.
            Assert.Equal(@"C:\Program Files\App\app.exe", StartupManager.GetNormalFilePath("\"C:\\Program Files\\App\\app.exe\" /background"));
            Assert.Equal(@"C:\Tools\run me.exe", StartupManager.GetNormalFilePath(@"%REMINDER_TEST_DIR%\run me.exe -silent"));
            Assert.Equal(@"C:\Tools\tool.bat", StartupManager.GetNormalFilePath(@"C:\Tools\tool.bat start"));
        }
    }
}
