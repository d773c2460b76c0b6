using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// Interaction logic for ReminderScanFiles.xaml
    /// </summary>
    public partial class ReminderScanFiles : Reminder
    {
        public ReminderScanFiles()
        {
            // Loads ReminderScanFiles.xaml, which gives this kind's texts.
            InitializeComponent();
        }
    }
}
