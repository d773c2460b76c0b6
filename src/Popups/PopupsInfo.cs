using System;
using ReminderSystem.Reminders;

namespace ReminderSystem.Popups
{
    public static class PopupsInfo
    {
        /// <summary>
        /// Parses "ReminderSystem &lt;popup kind&gt; &lt;scanned size&gt; &lt;hibernation file size&gt;",
        /// the kind by its PopupType name. False, with PopupNotSet, when a part is missing or can't
        /// be parsed.
        /// </summary>
        public static bool TryParseCommandLineArgs(string[] args, out PopupType type, out long scannedSize, out long hiberFileSize)
        {
            scannedSize = 0;
            hiberFileSize = 0;
            bool parsed = args != null && args.Length > 3
                && args[0] == CommandLineArgsProcessor.ProgramName
                && Enum.IsDefined(typeof(PopupType), args[1])
                && long.TryParse(args[2], out scannedSize)
                && long.TryParse(args[3], out hiberFileSize);
            type = parsed ? (PopupType)Enum.Parse(typeof(PopupType), args[1]) : PopupType.PopupNotSet;
            return parsed;
        }

        public static void SetLastTimeShown(DateTime time)
        {
            ReminderSettings.Current.PopupsSettings.LastTimeShown = time;
            ReminderSettings.Current.Save();
        }

        public static void SetLastShownPopup(PopupType type)
        {
            ReminderSettings.Current.PopupsSettings.LastShownPopup = type;
            ReminderSettings.Current.Save();
        }
    }
}
