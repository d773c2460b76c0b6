

/*
 * Plain holder for an autorun entry's name and start command line.
 */
namespace ReminderSystem.Reminders.ReminderDataObjects
{
    public class AutorunItemData
    {
        public AutorunItemData(){}

        public string  ApplicationName { get; set; }
        public string  StartCommandLine { get; set; }
    }
}
