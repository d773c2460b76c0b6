/*
 * Plain holder for an uninstall reminder: link path, program info and display name.
 */
using SearchHelper.Uninstaller;

namespace ReminderSystem.Reminders.ReminderDataObjects
{
    public class UninstallData
    {
        public UninstallData()
        {
        }
        public string LinkPath { get; set; }
        public ProgramInfo AppToUninstall { get; set; }
        public string AppToUninstallName { get; set; }
    }
}
