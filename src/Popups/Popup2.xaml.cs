/*
 * Popup window that reports a scan. It fills its button texts and labels from the current
 * language's strings when it is built. Either button closes it, and the buy button first tries to
 * open the purchase page.
 */
using System.Windows;
using Common;
using ReminderSystem.Localization;

namespace ReminderSystem.Popups
{
    public partial class Popup2 : Window
    {
        /// <summary>
        /// Shows the scanned size and the hibernation file's size; leave and buy as in Popup1.
        /// </summary>
        public Popup2(long scannedSize, long hiberFileSize)
        {
            this.InitializeComponent();

            ReminderSystemLocalizedResources res = ReminderSystemLocalizedResources.Current;
            leaveBtn.Content = res.PopupButtonLeave;
            buyBtn.Content = res.PopupButtonBuy;
            scannedSizeText.Text = res.PopupLabelScannedSize + " " + res.FormatSize(scannedSize);
            hiberFileSizeText.Text = res.PopupLabelHiberFileSize + " " + res.FormatSize(hiberFileSize);
        }

        private void leaveBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buyBtn_Click(object sender, RoutedEventArgs e)
        {
            // A failed browser start returns false and is ignored, so the window still closes.
            HelpfulClass.SafeStartBrowserLink(StaticConestants.PURCHASE_URL);
            Close();
        }
    }
}
