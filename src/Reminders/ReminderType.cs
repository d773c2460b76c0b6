/*
 * Reminder and popup kinds; the settings store them, and popup kinds are parsed from command-line
 * arguments by name.
 */
namespace ReminderSystem.Reminders
{
    public enum ReminderType
    {
        None,
        FilesDeleted,
        UninstallApp,
        AutorunAdded,
        BrowserClosed,
        RegistryDirty,
        RegularClean
    }

    public enum PopupType
    {
        PopupNotSet,
        Popup1,
        Popup2,
        Popup3_SomethingRemoved
    }
}
