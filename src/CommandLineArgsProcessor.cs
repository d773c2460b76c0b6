using ReminderSystem.SingleInstance;
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using ReminderSystem.Reminders;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Localization;
using System.Windows.Interop;
using ReminderParamaters = ReminderSystem.Reminders.ReminderParamaters;

namespace ReminderSystem
{
    /// <summary>
    /// Handles each start request. A request whose args[0] equals ProgramName is a popup request
    /// and always returns early; any other args are tried as a reminder request.
    /// </summary>
    public class CommandLineArgsProcessor
    {
        public const String ProgramName = "ReminderSystem";

        public const String StartupPopupsArg = "/StartupPopups";

        public const String ClosepPopupsArg = "/ClosePopups";

        public const String FilesDeletedArg = "/FilesDeleted";

        public const String LinkDeletedArg = "/LinkDeleted";

        public const String AutorunAddedArg = "/AutorunAdded";

        public const String BrowserClosedArg = "/BrowserClosed";

        public const String RegistryDirtyArg = "/RegistryDirty";

        public const String RegularCleanArg = "/RegularClean";

        /// <summary>
        /// A launch with this argument runs as the first instance even when another copy runs.
        /// </summary>
        public const String ForceFirstInstanceCommandLineToken = "/ForceFirstInstance";

        /// <summary>
        /// Settings and localized strings are reloaded first, so a change since the last request,
        /// such as popups turned off or a new UI language, applies to this one.
        /// </summary>
        public static void ProcessArgs(String[] args)
        {
            ReminderSettings.ReloadCurrent();
            ReminderSystemLocalizedResources.ReloadCurrentIfNeeded();

            if (args != null)
            {
                if (args.Length > 0)
                {
                    if (args[0] == ProgramName)
                    {
                        try
                        {
                            // Closes visible windows tagged with ProgramName before a new popup is
                            // built, so earlier popups don't stay on screen. Invoke blocks until
                            // the loop has run.
                            App.CurrentApp.Dispatcher.Invoke(DispatcherPriority.Normal, new Common.Action(delegate()
                            {
                                foreach (System.Windows.Window curWindow in App.CurrentApp.Windows)
                                {
                                    // A window with a null Tag throws here; the empty catch skips
                                    // that window and the loop carries on.
                                    try
                                    {
                                        if (curWindow.Tag.ToString() == ProgramName)
                                        {
                                            if (curWindow.IsVisible)
                                            {
                                                curWindow.Close();
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }));
                        }
                        catch { }
                    }
                }
            }

            if (args != null)
            {
                if (args.Length > 0)
                {
                    if (args[0] == ProgramName)
                    {
                        SingleInstanceProgramBase.Current.Log("Request to show popup: " + String.Join(" ", args));
                        // When popups are off nothing is shown, but the method still returns
                        // below, so the args never reach reminder parsing.
                        if (!ReminderSettings.Current.PopupsSettings.IsDisabledByUser)
                        {
                            PopupType curType;
                            Int64 scannedSize;
                            Int64 hiberFileSize;
                            if (Popups.PopupsInfo.TryParseCommandLineArgs(args, out curType, out scannedSize, out hiberFileSize))
                            {
                                // A popup is built only for a set type with scannedSize above zero
                                // and hiberFileSize zero or more. For example, scannedSize 0 shows
                                // nothing.
                                if (curType != PopupType.PopupNotSet && scannedSize > 0 && hiberFileSize >= 0)
                                {
                                    System.Windows.Window curPopup = null;
                                    SingleInstanceProgramBase.Current.Log("Initializing popup: " + curType.ToString() + ", " + scannedSize + ", " + hiberFileSize);
                                    // The window is created on the dispatcher thread because a WPF
                                    // window belongs to the thread that creates it. Any type not
                                    // listed leaves curPopup null.
                                    App.CurrentApp.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Common.Action)delegate()
                                    {
                                        switch (curType)
                                        {
                                            case PopupType.Popup1:
                                                curPopup = new Popups.Popup1();
                                                return;
                                            case PopupType.Popup2:
                                                curPopup = new Popups.Popup2(scannedSize, hiberFileSize);
                                                return;
                                            case PopupType.Popup3_SomethingRemoved:
                                                // Popup3 gets the sum. For example, scannedSize 500
                                                // and hiberFileSize 200 give 700.
                                                curPopup = new Popups.Popup3(scannedSize + hiberFileSize);
                                                return;
                                        }
                                    });
                                    if (curPopup != null)
                                    {
                                        SingleInstanceProgramBase.Current.Log("Showing popup");
                                        // Last-shown time and type are recorded only when a popup
                                        // object was created, and before Show runs.
                                        Popups.PopupsInfo.SetLastTimeShown(DateTime.Now);
                                        Popups.PopupsInfo.SetLastShownPopup(curType);
                                        SingleInstanceProgramBase.Current.Log("Showing popup");
                                        App.CurrentApp.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Common.Action)delegate()
                                        {
                                            SingleInstanceProgramBase.Current.Log("Calling Show for popup");
                                            curPopup.Show();
                                        });
                                        
                                    }
                                    SingleInstanceProgramBase.Current.Log("showPopup set in Common namespace");
                                }
                            }
                        }
                        SingleInstanceProgramBase.Current.Log("Program termination since popup shown");
                        return;
                    }
                }
            }
            // Reached only when args is null, empty, or args[0] is not ProgramName.
            ReminderType curReminderType;
            object associatedObject;
            if (ReminderTypeInfo.TryParseCommandLineArgs(args, out curReminderType, out associatedObject))
            {
                ReminderParamaters.ReminderInfo newReminderInfo = ReminderParamaters.ReminderInfo.Create(curReminderType);

                // Set before showReminder runs, because the delegate reads newReminderInfo when
                // invoked.
                newReminderInfo.AssociatedObject = associatedObject;

                Common.Action showReminder = new Common.Action(
                    delegate()
                    {
                        NotificationsPopupManager<MainWindow>.Current.Notify(newReminderInfo.NotificationControl, newReminderInfo.ShowDuration);
                    });

                // A reminder is shown only if the user hasn't disabled it and ShowingAllowed
                // holds. Otherwise nothing is closed and no time is recorded.
                if (!newReminderInfo.IsDisabledByUser)
                {
                    if (newReminderInfo.ShowingAllowed)
                    {
                        // Every shown reminder of the same type is closed with canBeCanceled
                        // false, so Closing handlers can't keep it open. Invoke is synchronous, so
                        // i still holds the current index when the delegate runs.
                        if (newReminderInfo.MustBeSingle)
                        {
                            System.Collections.Generic.List<ReminderParamaters.ReminderInfo> shownReminders = App.CurrentApp.ShownReminders;

                            for (int i = 0; i < shownReminders.Count; i++)
                            {
                                if (shownReminders[i].CurrentType == newReminderInfo.CurrentType)
                                {
                                    App.CurrentApp.Dispatcher.Invoke(DispatcherPriority.Normal, new Common.Action(
                                        delegate()
                                        {
                                            NotificationsPopupManager<MainWindow>.Current.Close(shownReminders[i].NotificationControl, false);
                                        }));
                                }
                            }
                        }

                        // Stored before the notification is queued, and only for reminders that
                        // passed the checks above.
                        ReminderTypeInfo.SetLastTimeShown(curReminderType, DateTime.Now);

                        App.CurrentApp.Dispatcher.Invoke(DispatcherPriority.Normal, showReminder);
                    }
                }

            }
        }
    }
}
