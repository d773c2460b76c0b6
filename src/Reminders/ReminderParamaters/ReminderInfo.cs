/*
 * Base class for every reminder kind. Subclasses supply the type, header, image, button texts,
 * action and notification control. This class keeps the user's disable flag, the attached data
 * object and one lazily built control, and gives that control the reminder as its DataContainer.
 * Create turns a ReminderType into its subclass.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ReminderSystem.Controls;
using ReminderSystem.Reminders.ReminderDataObjects;
using SearchHelper.StartupManager;
using SearchHelper.Uninstaller;


namespace ReminderSystem.Reminders.ReminderParamaters
{
	public abstract class ReminderInfo
	{
		private bool isDisabledByUser = false;
		private object associatedObject = null;
		private Controls.Reminder notificationControl = null;

		public ReminderInfo()
		{
			// CurrentType is read from the base constructor, before the subclass constructor body
			// runs, so overrides must not depend on instance fields; the shown overrides return
			// constants.
			this.isDisabledByUser = ReminderTypeInfo.GetIsDisabledByUser(this.CurrentType);
		}

		public abstract ReminderType CurrentType { get; }

		public virtual bool MustBeSingle
		{
			get { return true; }
		}

		public virtual bool ShowingAllowed
		{
			get { return true; }
		}

		public virtual bool IsDisabledByUser
		{
			get { return this.isDisabledByUser; }
			set
			{
				// Each assignment writes through to the shared settings, which are saved
				// immediately, and then updates the cached copy.
				ReminderTypeInfo.SetIsDisabledByUser(this.CurrentType, value);
				isDisabledByUser = value;
			}
		}

		public abstract Brush HeaderBrush { get; }

		public abstract string HeaderTextLocalizedResource { get; }

		public abstract ImageSource Image { get; }

		public virtual object AssociatedObject
		{
			get { return this.associatedObject; }
			set { this.associatedObject = value; }
		}

		public abstract string ButtonTextLocalizedResource { get; }

		public abstract string DisableCheckBoxTextLocalizedResource { get; }

		public virtual void InvokeAction()
		{
			// Closes the control only if it was already built; if NotificationControl was never
			// read, nothing happens.
			this.notificationControl?.Close(true);
		}

		protected abstract Controls.Reminder GetNotificationControl();

		public Controls.Reminder NotificationControl
		{
			get
			{
				if (this.notificationControl == null)
				{
					// Built on first read and reused afterwards.
					Controls.Reminder remControl = this.GetNotificationControl();
					remControl.DataContainer = this;
					this.notificationControl = remControl;
				}
				return notificationControl;
			}
		}

		public virtual Duration ShowDuration
		{
			get { return Duration.Forever; }
		}

		public static ReminderInfo Create(ReminderType type)
		{
			switch (type)
			{
				case ReminderType.FilesDeleted:
					return new FilesDeletedReminderInfo();
				case ReminderType.UninstallApp:
					return new LinkDeletedReminderInfo();
				case ReminderType.AutorunAdded:
					return new AutorunAddedReminderInfo();
				case ReminderType.BrowserClosed:
					return new BrowserClosedReminderInfo();
				case ReminderType.RegistryDirty:
					return new RegistryDirtyReminderInfo();
				case ReminderType.RegularClean:
					return new RegularCleanReminderInfo();
				default:
					// None and any other value without a subclass throw.
					throw new InvalidOperationException("ReminderType expected.");
			}
		}
	}
}
