/*
 * Popup window telling how much was removed. Its texts come from the current language when it is
 * built, and both buttons close it.
 */
using System.Windows;
using Common;
using ReminderSystem.Localization;

namespace ReminderSystem.Popups
{
    public partial class Popup3 : Window
    {
        /// <summary>
        /// Shows the size that was removed; leave and buy as in Popup1.
        /// </summary>
        public Popup3(long removedSize)
        {
            // InitializeComponent must run first, because it creates the named controls that are
            // set below.
            this.InitializeComponent();

            ReminderSystemLocalizedResources res = ReminderSystemLocalizedResources.Current;
            leaveBtn.Content = res.PopupButtonLeave;
            buyBtn.Content = res.PopupButtonBuy;
            removedSizeText.Text = res.PopupLabelRemovedSize + " " + res.FormatSize(removedSize);
        }

        private void leaveBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buyBtn_Click(object sender, RoutedEventArgs e)
        {
            // SafeStartBrowserLink swallows start failures, so Close runs whether or not the
            // browser opened.
            HelpfulClass.SafeStartBrowserLink(StaticConestants.PURCHASE_URL);
            Close();
        }
    }
}
