using Common.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    public partial class ReminderEmptyRecycleBin : Reminder
    {
        /// <summary>
        /// Behaviour comes from the Reminder base; the XAML gives this kind's texts.
        /// </summary>
        public ReminderEmptyRecycleBin()
        {
            InitializeComponent();
        }
    }
}
