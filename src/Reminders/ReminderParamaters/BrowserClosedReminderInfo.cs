/*
 * Describes the reminder shown after a browser closes, with a blue header, a 30-second display and
 * several allowed at once. Its image is picked from the BrowserData attached as AssociatedObject.
 * Its button starts the launcher's privacy-data scan, and then the base class closes the
 * notification.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Converters;
using Common.Helpers;
using ReminderSystem.Controls;
using ReminderSystem.Properties;
using SearchHelper.Helpers;
using ReminderSystem.Reminders.ReminderDataObjects;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class BrowserClosedReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.BrowserClosed; }
		}

		public override Duration ShowDuration
		{
			get { return new Duration(TimeSpan.FromSeconds(30.0)); }
		}

		public override bool MustBeSingle
		{
			get { return false; }
		}

		public override Brush HeaderBrush
		{
			get { return ReminderTypeInfo.BlueHeaderBrush; }
		}

		public override string HeaderTextLocalizedResource
		{
			get { return "RS2_rBrowserClosed"; }
		}

		public override ImageSource Image
		{
			get
			{
				// The image is built once. If the associated object is not BrowserData, or its
				// browser has no case below, the image stays null and the lookup repeats on each
				// read.
				if (this.image == null)
				{
					BrowserData data = this.AssociatedObject as BrowserData;
					if (data != null)
					{
						string browserName=null;
						switch (data.KnownBrowser)
						{
							case KnownBrowsers.IE:
								browserName="iexplore.exe";
								break;
							case KnownBrowsers.Firefox:
								browserName = "firefox.exe";
								break;
							case KnownBrowsers.Chrome:
								browserName = "chrome.exe";
								break;
							case KnownBrowsers.Opera:
								browserName = "opera.exe";
								break;
							case KnownBrowsers.Yandex:
                                browserName = "browser.exe";
								break;
						}

						if (browserName != null)
						{
                            // The executable name plus .png names a bundled resource, so a value
                            // of x.exe loads Resources/Images/x.exe.png.
                            this.image = new BitmapImage(new Uri("Resources/Images/" + browserName + ".png", UriKind.RelativeOrAbsolute));
						}
					}
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get { return "RS2_CleanBrowser"; }
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_BrowserClosed"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderScanPrivacyData();
		}

		public override void InvokeAction()
		{
			// The scan is started before the base call closes the notification control.
			CleanMyPcLauncher.ActionScanPrivacyData();
			base.InvokeAction();
		}
	}
}
