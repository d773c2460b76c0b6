/*
 * Plain holder pairing a display name with a KnownBrowsers value.
 */
using Common.Helpers;

namespace ReminderSystem.Reminders.ReminderDataObjects
{
    public class BrowserData
    {
        public BrowserData()
        {
        }

        public string DisplayName { get; set; }
        public KnownBrowsers KnownBrowser { get; set; }
    }
}
