/*
 * Describes the periodic cleaning reminder, with a red header, a fixed image and a button that
 * starts the launcher's file scan. Its button text depends on the CleaningData in
 * AssociatedObject, whose ShowSize flag comes from the second command-line argument.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReminderSystem.Controls;
using ReminderSystem.Properties;
using ReminderSystem.Reminders.ReminderDataObjects;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class RegularCleanReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override ReminderType CurrentType
		{
			get { return ReminderType.RegularClean; }
		}

		/// <summary>
		/// Overrides the base property with the same value, true.
		/// </summary>
		public override bool ShowingAllowed
		{
			get
			{
				return true;
			}
		}

		public override Brush HeaderBrush
		{
			get { return ReminderTypeInfo.RedHeaderBrush; }
		}

		public override string HeaderTextLocalizedResource
		{
			get
			{
				return "RS2_rRegularClean";
			}
		}

		public override ImageSource Image
		{
			get
			{
				if (this.image == null)
				{
					this.image = new BitmapImage(new Uri("Resources/Images/Common/graphicsVectorized.png", UriKind.RelativeOrAbsolute));
				}
				return this.image;
			}
		}

		public override string ButtonTextLocalizedResource
		{
			get
			{
				// ShowSize true selects the unused-data text. False, or an object that is not
				// CleaningData, falls back to the clean-system text.
				CleaningData cd = this.AssociatedObject as CleaningData;
				if (cd != null)
				{
					if (cd.ShowSize)
					{
						return "RS2_CleanUnusedData";
					}
					else
					{
						return "RS2_CleanSystem";
					}
				}
				return "RS2_CleanSystem";
			}
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get { return "RS2_Disable_RegularClean"; }
		}

		protected override Controls.Reminder GetNotificationControl()
		{
			return new ReminderScanFiles();
		}

		public override void InvokeAction()
		{
			// The scan starts first, then the base call closes the notification.
			CleanMyPcLauncher.ActionScanFiles();
			base.InvokeAction();
		}
	}
}
