/*
 * A two-button popup window: the constructor sets the button captions from the current localized
 * resources and, on Windows 8 or later, loads a window icon. Either button closes the window, and
 * the buy button first opens the purchase link.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Common;
using ReminderSystem.Localization;

namespace ReminderSystem.Popups
{
    public partial class Popup1 : Window
    {
        public Popup1()
        {
            this.InitializeComponent();

            // Popups are not under the main window, so the UILocalizer container does not reach
            // them and the captions are set here.
            leaveBtn.Content = ReminderSystemLocalizedResources.Current.PopupButtonLeave;
            buyBtn.Content = ReminderSystemLocalizedResources.Current.PopupButtonBuy;

            if(SystemProfiler.OsVersion >= OSVersionEnum.Win8)
            {
                // Any failure while building the URI or loading the icon is swallowed, so the
                // window still opens with its default icon.
                try
                {
                    var resImg = new Uri("pack://application:,,,/CleanMyPC;component/Images/Icons/icon-reg-finder.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(resImg);
                }
                catch { }
            }

        }

        private void leaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Leaving does nothing but close the window.
            Close();
        }

        private void buyBtn_Click(object sender, RoutedEventArgs e)
        {
            HelpfulClass.SafeStartBrowserLink(StaticConestants.PURCHASE_URL);
            Close();
        }
    }
}
