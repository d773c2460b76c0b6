/*
 * Describes the reminder shown when an autorun item is added. It has a blue header, a 30-second
 * display, and several may be shown at once. Its icon comes from the item's start command, and its
 * button starts the launcher's autorun scan and then closes the notification.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Common.Converters;
using ReminderSystem.Controls;
using ReminderSystem.Properties;
using SearchHelper.StartupManager;
using ReminderSystem.Reminders.ReminderDataObjects;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class AutorunAddedReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.AutorunAdded; }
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
			get { return "RS2_rNewAutorunAdded"; }
		}

		public override ImageSource Image
		{
			get
			{
				// The image is cached after the first success; while it is missing or the lookup
				// fails, each read tries again.
				if (this.image == null)
				{
					AutorunItemData data = this.AssociatedObject as AutorunItemData;
					if (data != null)
					{
						try
						{
							// The command line is reduced to a file path, and a 32-pixel icon is
							// loaded from it and converted to a bitmap; any exception is swallowed
							// and the image stays null.
							image = IconToBitmapSourceConverter.Instance.Convert(Common.IconHelper.GetIcon(StartupManager.GetNormalFilePath(data.StartCommandLine), true, Common.IconSize.Extra32, Common.FolderType.ApplicationFolder), null);
						}
						catch
						{ }
					}
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get { return "RS2_CleanStartup"; }
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_AutorunAdded"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderScanAutorunItems();
		}

		public override void InvokeAction()
		{
			CleanMyPcLauncher.ActionScanAutorun();
			base.InvokeAction();
		}
	}
}
