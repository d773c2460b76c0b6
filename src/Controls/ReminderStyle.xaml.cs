/*
 * Code-behind whose constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReminderSystem.Controls
{
    public partial class ReminderStyle
    {
        public ReminderStyle()
        {
            InitializeComponent();
        }
    }
}
