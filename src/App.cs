/*
 * Sets up the reminder application at startup and keeps a list of the reminders whose popups are
 * on screen. OnStartup sets the popup area width, subscribes to the popup manager's attach and
 * detach events, initializes reminder types and then processes command-line arguments. The two
 * handlers keep shownReminders in step with those events.
 */
using System.Collections.Generic;
using System.Windows;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Controls;
using ReminderSystem.Reminders;
using ReminderSystem.Reminders.ReminderParamaters;
using Common;
using Microsoft.Win32;

namespace ReminderSystem
{
    public partial class App : Application
    {
        /// <summary>
        /// Gets an entry on attach start and loses it on detach; List.Remove drops only the first
        /// equal entry.
        /// </summary>
        private List<ReminderInfo> shownReminders = new List<ReminderInfo>();



        public static App CurrentApp
        {
            get { return App.Current as App; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see later changes and can alter it.
        /// </summary>
        public List<ReminderInfo> ShownReminders
        {
            get { return shownReminders; }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            NotificationsPopupManager<MainWindow>.NotificationAreaWidth = 330;
            // Subscribed before the command-line arguments are processed, so any reminder popup
            // attached from then on is recorded.
            NotificationsPopupManager<MainWindow>.Current.NotificationAttachStarted
                += PopupManager_NotificationAttachStarted;
            NotificationsPopupManager<MainWindow>.Current.NotificationDetached
                += PopupManager_NotificationDetached;

            ReminderTypeInfo.Init();

            CommandLineArgsProcessor.ProcessArgs(e.Args);
        }

        private void PopupManager_NotificationAttachStarted(
            INotificationsController sender, FrameworkElement orginalSender)
        {
            // Only Reminder elements are tracked; other popups are ignored.
            if (orginalSender is Reminder reminder)
                shownReminders.Add(reminder.DataContainer);
        }

        private void PopupManager_NotificationDetached(
            INotificationsController sender, FrameworkElement orginalSender)
        {
            if (orginalSender is Reminder reminder)
            {
                shownReminders.Remove(reminder.DataContainer);
            }
        }
    }
}
