using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// Interaction logic for ReminderScanPrivacyData.xaml
    /// </summary>
    public partial class ReminderScanPrivacyData : Reminder
    {
        /// <summary>
        /// Loads ReminderScanPrivacyData.xaml, which sets only the element name ucReminder.
        /// </summary>
        public ReminderScanPrivacyData()
        {
            InitializeComponent();
        }
    }
}
