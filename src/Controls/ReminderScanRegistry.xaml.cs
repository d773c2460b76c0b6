using CleanMyPC.Popups;
using Common.Globalization;
using ReminderSystem.Common;
using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    public partial class ReminderScanRegistry : Reminder
    {
        /// <summary>
        /// Behaviour comes from the Reminder base; this XAML declares no elements.
        /// </summary>
        public ReminderScanRegistry()
        {
            InitializeComponent();
        }
    }
}
