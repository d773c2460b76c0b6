using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// Interaction logic for ReminderUninstallApp.xaml
    /// </summary>
    public partial class ReminderUninstallApp : Reminder
    {
        /// <summary>
        /// Loads ReminderUninstallApp.xaml, which gives this kind's texts.
        /// </summary>
        public ReminderUninstallApp()
        {
            InitializeComponent();
        }
    }
}
