/*
 * Describes the reminder shown when the registry has errors: a red header, a fixed image, and a
 * button that starts the launcher's registry scan and then closes the notification. MustBeSingle
 * stays true and ShowDuration stays Duration.Forever, taken from the base class.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReminderSystem.Controls;
using ReminderSystem.Properties;
using SearchHelper.Helpers;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class RegistryDirtyReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.RegistryDirty; }
		}

		public override Brush HeaderBrush
		{
			get { return ReminderTypeInfo.RedHeaderBrush; }
		}

		public override string HeaderTextLocalizedResource
		{
			get { return "RS2_rDirtyRegistry"; }
		}

		public override ImageSource Image
		{
			get
			{
				if (this.image == null)
				{
					// Created on first read and reused afterwards.
					this.image = new BitmapImage(new Uri("Resources/Images/Drives_DisabledFolder-32.png", UriKind.RelativeOrAbsolute));
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get { return "RS2_CleanRegistry"; }
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_RegistryDirty"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderScanRegistry();
		}

		public override void InvokeAction()
		{
			// The scan runs before the base call closes the notification.
			CleanMyPcLauncher.ActionScanRegistry();
			base.InvokeAction();
		}
	}
}
