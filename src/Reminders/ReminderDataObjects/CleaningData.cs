/*
 * Plain holder for a cleaning reminder: size flag, elapsed time, cleaned bytes.
 */
using System;

namespace ReminderSystem.Reminders.ReminderDataObjects
{
    public class CleaningData
    {
        public CleaningData() { }

        public bool ShowSize { get; set; }
        public TimeSpan TimeWithoutClean { get; set; }
        public long CleanedSize { get; set; }
    }
}
