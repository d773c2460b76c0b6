/*
 * Plain holder for a count of registry errors.
 */
namespace ReminderSystem.Reminders.ReminderDataObjects
{
    public class RegistryData
    {
        public RegistryData()
        {
        }

        public int ErrorsCount { get; set; }
    }
}
