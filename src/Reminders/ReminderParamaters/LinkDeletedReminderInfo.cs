/*
 * Describes the reminder shown when a program's shortcut is removed, offering to uninstall the
 * program; Create maps ReminderType.UninstallApp to this class. Its icon and its action both come
 * from the UninstallData in AssociatedObject, the object TryParseCommandLineArgs fills for the
 * LinkDeleted argument.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Common.Converters;
using ReminderSystem.Controls;
using ReminderSystem.Properties;
using ReminderSystem.Reminders.ReminderDataObjects;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class LinkDeletedReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.UninstallApp; }
		}

		public override bool MustBeSingle
		{
			get { return false; }
		}

		public override Brush HeaderBrush
		{
			get { return ReminderTypeInfo.OrangeHeaderBrush; }
		}

		public override string HeaderTextLocalizedResource
		{
			get { return "RS2_rLinksRemoved"; }
		}

		public override ImageSource Image
		{
			get
			{
				if (this.image == null)
				{
					UninstallData data = this.AssociatedObject as UninstallData;
					if (data != null)
					{
						if (data.AppToUninstall != null)
						{
							// Uses the icon loaded during argument parsing, converted at size 48;
							// without an app the image stays null.
							image = IconToBitmapSourceConverter.Instance.Convert(data.AppToUninstall.Icon, 48);
						}
					}
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get { return "RS2_Uninstall"; }
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_LinkDeleted"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderUninstallApp();
		}

		public override void InvokeAction()
		{
			// Passes the stored link path to the launcher's uninstall action; AssociatedObject
			// must hold UninstallData here, or the cast throws.
			CleanMyPcLauncher.ActionUninstall(((UninstallData)this.AssociatedObject).LinkPath);
			base.InvokeAction();
		}
	}
}
