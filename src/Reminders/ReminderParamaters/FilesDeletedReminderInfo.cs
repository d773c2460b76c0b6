/*
 * Describes the reminder shown when files are deleted: an orange header, a 30-second display, a
 * fixed recycle-bin image, and a button that asks the launcher to empty the recycle bin.
 * MustBeSingle is not overridden, so the base value true applies.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReminderSystem.Controls;
using ReminderSystem.Properties;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class FilesDeletedReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.FilesDeleted; }
		}

		public override Duration ShowDuration
		{
			get { return new Duration(TimeSpan.FromSeconds(30.0)); }
		}

		public override Brush HeaderBrush
		{
			get { return ReminderTypeInfo.OrangeHeaderBrush; }
		}

		public override string HeaderTextLocalizedResource
		{
			get { return "RS2_rFilesDeleted"; }
		}

		public override ImageSource Image
		{
			get
			{
				if (this.image == null)
				{
					// The relative URI is resolved as a resource path; the bitmap is created on
					// first read and reused after that.
					this.image = new BitmapImage(new Uri("Resources/Images/Common/IDE_RecycleBin.png", UriKind.RelativeOrAbsolute));
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get { return "RS2_EmptyRecycleBin"; }
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_FilesDeleted"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderEmptyRecycleBin();
		}

		public override void InvokeAction()
		{
			// Emptying is requested first, then the base call closes the notification.
			CleanMyPcLauncher.ActionEmptyRecycleBin();
			base.InvokeAction();
		}
	}
}
