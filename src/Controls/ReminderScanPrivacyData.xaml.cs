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
        /// Loads ReminderScanPrivacyData.xaml, which gives this kind's texts.
        /// </summary>
        public ReminderScanPrivacyData()
        {
            InitializeComponent();
        }
    }
}
