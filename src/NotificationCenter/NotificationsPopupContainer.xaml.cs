/*
 * Shows notification controls stacked in a panel, each with an optional auto-close timer. Notify
 * wraps a control in a NotificationInfo and adds it to Items, and the list's change events do the
 * rest: an add animates the control in and starts its timer, and a remove animates it out and
 * takes it off the panel. Closing comes back from the control, or from Close, through
 * notificationItem_Closed, which unhooks handlers and removes the info from Items. The owner is
 * asked to show the parent window when an item arrives and to hide it when the panel becomes
 * empty.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using Common;
using Common.Animations;

namespace ReminderSystem.NotificationCenter
{
	public partial class NotificationsPopupContainer : UserControl, INotificationsController
	{
		/// <summary>
		/// Pairs a notification control with its display duration and a one-shot close timer that
		/// pauses while the mouse is over the control.
		/// </summary>
		public class NotificationInfo
		{
			private FrameworkElement notificationControl;
			private Duration showDuration = Duration.Forever;
			/// <summary>
			/// Timer callbacks run on a thread-pool thread, so NotificationControlLifeEnded is not
			/// raised on the UI thread.
			/// </summary>
			private Timer closeTimer;

			public NotificationInfo()
			{
				// The timer is created disabled (infinite due time and period) and only runs once
				// StartCloseTimer sets a due time.
				this.closeTimer = new Timer(new TimerCallback(OnNotificationLifeEnded), null, Timeout.Infinite, Timeout.Infinite);
			}

			public FrameworkElement NotificationControl
			{
				get { return this.notificationControl; }
				set { this.notificationControl = value; }
			}
			public Duration ShowDuration
			{
				get { return this.showDuration; }
				set { this.showDuration = value; }
			}

			public void StartCloseTimer()
			{
				// StopCloseTimer also hooks MouseLeave, so it is unhooked right after; after this
				// method only MouseEnter is hooked, and only once, because StopCloseTimer has just
				// removed it.
				StopCloseTimer();

				if (this.notificationControl != null)
					this.notificationControl.MouseLeave -= new System.Windows.Input.MouseEventHandler(notificationControl_MouseLeave);

				TimeSpan newDuration;
				// Duration maps to a due time: a TimeSpan is used as is, Forever becomes infinite so
				// the timer stays off, and Automatic falls back to 30 seconds.
				if (this.showDuration.HasTimeSpan)
					newDuration = this.showDuration.TimeSpan;
				else if (this.showDuration == Duration.Forever)
					newDuration = Timeout.InfiniteTimeSpan;
				else
					newDuration = TimeSpan.FromSeconds(30);

				// An infinite period makes the timer fire once; it is re-armed only by another
				// StartCloseTimer call.
				this.closeTimer.Change(newDuration, Timeout.InfiniteTimeSpan);

				if (this.notificationControl != null)
					this.notificationControl.MouseEnter += new System.Windows.Input.MouseEventHandler(notificationControl_MouseEnter);
			}

			public void StopCloseTimer()
			{
				if (this.notificationControl != null)
				{
					this.notificationControl.MouseEnter -= new System.Windows.Input.MouseEventHandler(notificationControl_MouseEnter);
					this.notificationControl.MouseLeave -= new System.Windows.Input.MouseEventHandler(notificationControl_MouseLeave);
					// Removing before adding keeps exactly one MouseLeave handler, however often
					// the timer is stopped. While the pointer is over the control the timer is
					// off, and leaving restarts it with the full duration.
					this.notificationControl.MouseLeave += new System.Windows.Input.MouseEventHandler(notificationControl_MouseLeave);
				}
				this.closeTimer.Change(Timeout.Infinite, Timeout.Infinite);
			}

			#region Event Handling

			private void notificationControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
			{
				StartCloseTimer();
			}

			private void notificationControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
			{
				StopCloseTimer();
			}

			private void OnNotificationLifeEnded(object state)
			{
				if (this.NotificationControlLifeEnded != null)
					this.NotificationControlLifeEnded(this);
			}

			public event Action<NotificationInfo> NotificationControlLifeEnded;

			#endregion
		}

		/// <summary>
		/// Adding to or removing from this list is what starts the show and hide animations in
		/// ItemsCollectionChanged.
		/// </summary>
		private readonly ObservableList<NotificationInfo> items = new ObservableList<NotificationInfo>();
		private int maxItemsCount = int.MaxValue;

		public NotificationsPopupContainer()
		{
			InitializeComponent();

			this.items.CollectionChanged += new NotifyCollectionChangedEventHandler(ItemsCollectionChanged);
		}

		public int MaxItemsCount
		{
			get
			{
				return this.maxItemsCount;
			}
			set
			{
				// Example: setting 0 throws, while setting 1 keeps at most one visible item before
				// the oldest is closed.
				if (value < 1)
					throw new ArgumentOutOfRangeException("MaxItemsCount", value, "MaxItemsCount can not be less than 1.");
				this.maxItemsCount = value;
			}
		}

		/// <summary>
		/// Uses the laid-out width when there is one, otherwise an explicit finite positive Width,
		/// otherwise infinity. Example: before the first layout, ActualWidth is 0 and Width is NaN,
		/// so this returns PositiveInfinity.
		/// </summary>
		public double RealWidth
		{
			get
			{
				double width = this.ActualWidth;
				double pWidth = this.Width;
				return width > 0 ? width : (!Double.IsNaN(pWidth) && !Double.IsInfinity(pWidth) && pWidth > 0 ? pWidth : double.PositiveInfinity);
			}
		}
		public double RealHeight
		{
			get
			{
				double height = this.ActualHeight;
				double pHeight = this.Height;
				return height > 0 ? height : (!Double.IsNaN(pHeight) && !Double.IsInfinity(pHeight) && pHeight > 0 ? pHeight : double.PositiveInfinity);
			}
		}

		public ObservableList<NotificationInfo> Items
		{
			get { return this.items; }
		}

		#region Event Handling

		private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Never changes, so a notification over the limit always closes the item at
					// position 0 of Items.
					int index = 0;
					for (int i = 0; i < e.NewItems.Count; i++)
					{
						NotificationsPopupContainer.NotificationInfo newInfo = e.NewItems[i] as NotificationsPopupContainer.NotificationInfo;
						FrameworkElement newElement = null;
						if (newInfo != null && ((newElement = newInfo.NotificationControl) != null))
						{
							// The new item is already in the list when this runs. Example: with
							// MaxItemsCount 3, adding a fourth makes Count 4 > 3, so Items[0] is
							// closed without a chance to cancel.
							if (this.Items.Count > maxItemsCount)
							{
								NotificationsPopupContainer.NotificationInfo oldInfo = this.Items[index];
								Close(oldInfo.NotificationControl, false);
							}

							// The width is constrained and the height is not, so
							// DesiredSize.Height is the height the control needs at the panel's
							// width.
							Size measuredSize = new Size(RealWidth, double.PositiveInfinity);
							newElement.Measure(measuredSize);
							double newItemHeight = newElement.DesiredSize.Height;
							if (Double.IsInfinity(newItemHeight))
								newItemHeight = RealHeight;

							// Pushes the panel down by the new item's height so that the following
							// margin animation slides it back to 0 over 300 ms.
							stackPanelContainer.Margin = new Thickness(0, 0, 0, -newItemHeight);
							RaiseParentWindowVisibilityStateRequested(true);

							stackPanelContainer.Children.Add(newElement);
							newElement.Opacity = 0;

							// FillBehavior.Stop lets the margin fall back to its base value once
							// the slide ends, so the negative margin does not stick.
							stackPanelContainer.CreateAnimationList(this.stackPanelContainer, true, HandoffBehavior.SnapshotAndReplace).
								LinearMarginSlideTo(300, 0, 0, 0, 0, FillBehavior.Stop).
								Begin();

							newElement.CreateAnimationList(newElement, true, HandoffBehavior.SnapshotAndReplace).
								LinearFadeIn(600, FillBehavior.HoldEnd).
								Begin(delegate(Object s2, EventArgs e2)
							   {
								   // The close timer starts only after the 600 ms fade-in
								   // finishes, so the shown duration does not include the fade.
								   newInfo.StartCloseTimer();
								   RaiseNotificationAttached(newElement);

								   INotificationFrameworkElement notification = newElement as INotificationFrameworkElement;
								   if (notification != null)
									   notification.Open();
								   else
									   notificationItem_Opened(newElement);
							   });
						}
						else
						{
							// An info without a control is taken straight back out; the Remove
							// branch then skips it, because it has no control.
							this.items.Remove(newInfo);
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						NotificationsPopupContainer.NotificationInfo oldInfo = e.OldItems[i] as NotificationsPopupContainer.NotificationInfo;
						FrameworkElement oldElement = null;
						if (oldInfo != null && ((oldElement = oldInfo.NotificationControl) != null))
						{
							oldInfo.StopCloseTimer();

							// Fades out over 300 ms, then collapses the size over 200 ms; only
							// after both is the control taken off the panel.
							oldElement.CreateAnimationList(oldElement, true, HandoffBehavior.SnapshotAndReplace).LinearFadeOut(300, FillBehavior.HoldEnd).
								LinearSizeSlideTo(200, -1, 0, FillBehavior.HoldEnd).
								BeginSequential(delegate(object s, EventArgs ee)
								{
									stackPanelContainer.Children.Remove(oldElement);
									// The parent window is asked to hide only when the last child
									// has finished its exit animation.
									if (stackPanelContainer.Children.Count == 0)
										RaiseParentWindowVisibilityStateRequested(false);
									RaiseNotificationDetached(oldElement);
								});
						}
					}
					break;
			}
		}

		private void notificationItem_Opened(FrameworkElement sender)
		{
			this.RaiseNotificationOpened(sender);
		}
		private void notificationItem_Closing(FrameworkElement sender, CancelEventArgs e)
		{
			this.RaiseNotificationClosing(sender, e);
		}
		private void notificationItem_Closed(FrameworkElement sender)
		{
			if (sender != null)
			{
				RaiseNotificationClosed(sender);
				// Runs for both kinds of control: Close calls it directly for plain elements, and
				// interface controls reach it through their Closed event.
				RaiseNotificationDetachStarted(sender);

				INotificationFrameworkElement notification = sender as INotificationFrameworkElement;
				if (notification != null)
				{
					notification.Opened -= new Action<FrameworkElement>(notificationItem_Opened);
					notification.Closing -= new EventHandler<FrameworkElement, CancelEventArgs>(notificationItem_Closing);
					notification.Closed -= new Action<FrameworkElement>(notificationItem_Closed);
				}

				// Looks the info up by control, because a closing control only knows itself;
				// removing it from Items starts the exit animation.
				NotificationInfo info = this.items.Find(delegate(NotificationInfo item) { return item.NotificationControl == sender; });
				if (info != null)
				{
					// Unhooking with a new delegate works because delegates are compared by target
					// and method.
					info.NotificationControlLifeEnded -= new Action<NotificationInfo>(notificationInfo_LifeEnded);

					this.items.Remove(info);
				}
			}
		}

		private void notificationInfo_LifeEnded(NotificationInfo sender)
		{
			// Called from the timer thread; Invoke runs Close synchronously on the control's
			// dispatcher, and false means handlers cannot veto an expiry.
			if (sender != null && sender.NotificationControl != null)
				sender.NotificationControl.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
					(Common.Action)delegate() { Close(sender.NotificationControl, false); });
		}

		#endregion

		#region Parent Window ShowActive Handling

		public event EventHandler<NotificationsPopupContainer, bool> ParentWindowVisibilityStateRequested;
		private void RaiseParentWindowVisibilityStateRequested(bool makeVisible)
		{
			EventHandler<NotificationsPopupContainer, bool> handler = this.ParentWindowVisibilityStateRequested;
			if (handler != null)
				handler(this, makeVisible);
		}

		#endregion

		#region Show/Close sheduling

		public event EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;
		public event EventHandler<INotificationsController, FrameworkElement> NotificationAttached;
		public event EventHandler<INotificationsController, FrameworkElement> NotificationOpened;
		/// <summary>
		/// The only event that passes CancelEventArgs, so handlers can set Cancel to keep a
		/// notification open when closing is cancelable.
		/// </summary>
		public event ForwardedEventHandler<INotificationsController, FrameworkElement, CancelEventArgs> NotificationClosing;
		public event EventHandler<INotificationsController, FrameworkElement> NotificationClosed;
		public event EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;
		public event EventHandler<INotificationsController, FrameworkElement> NotificationDetached;
		private void RaiseNotificationAttachStarted(FrameworkElement notificationControl)
		{
			if (this.NotificationAttachStarted != null)
				this.NotificationAttachStarted(this, notificationControl);
		}
		private void RaiseNotificationAttached(FrameworkElement notificationControl)
		{
			if (this.NotificationAttached != null)
				this.NotificationAttached(this, notificationControl);
		}
		private void RaiseNotificationOpened(FrameworkElement notificationControl)
		{
			if (this.NotificationOpened != null)
				this.NotificationOpened(this, notificationControl);
		}
		private void RaiseNotificationClosing(FrameworkElement notificationControl, CancelEventArgs e)
		{
			if (this.NotificationClosing != null)
				this.NotificationClosing(this, notificationControl, e);
		}
		private void RaiseNotificationClosed(FrameworkElement notificationControl)
		{
			if (this.NotificationClosed != null)
				this.NotificationClosed(this, notificationControl);
		}
		private void RaiseNotificationDetachStarted(FrameworkElement notificationControl)
		{
			if (this.NotificationDetachStarted != null)
				this.NotificationDetachStarted(this, notificationControl);
		}
		private void RaiseNotificationDetached(FrameworkElement notificationControl)
		{
			if (this.NotificationDetached != null)
				this.NotificationDetached(this, notificationControl);
		}

		/// <summary>
		/// The control's own events are hooked before the info is added, because the add starts the
		/// animations and Opened is raised when the fade-in ends.
		/// </summary>
		public void Notify(FrameworkElement notificationControl, Duration showDuration)
		{
			RaiseNotificationAttachStarted(notificationControl);

			INotificationFrameworkElement notification = notificationControl as INotificationFrameworkElement;
			if (notification != null)
			{
				notification.Opened += new Action<FrameworkElement>(notificationItem_Opened);
				notification.Closing += new EventHandler<FrameworkElement, CancelEventArgs>(notificationItem_Closing);
				notification.Closed += new Action<FrameworkElement>(notificationItem_Closed);
			}

			NotificationInfo info = new NotificationInfo { NotificationControl = notificationControl, ShowDuration = showDuration };
			info.NotificationControlLifeEnded += new Action<NotificationInfo>(notificationInfo_LifeEnded);

			Items.Add(info);
		}

		/// <summary>
		/// Interface controls run their own closing logic; others get a Closing event here, and the
		/// close goes ahead if it cannot be canceled or if no handler set Cancel.
		/// </summary>
		public void Close(FrameworkElement notificationControl, bool canBeCanceled)
		{
			INotificationFrameworkElement notification = notificationControl as INotificationFrameworkElement;
			if (notification != null)
			{
				notification.Close(canBeCanceled);
			}
			else
			{
				if (notificationControl != null)
				{
					CancelEventArgs args = new CancelEventArgs();
					this.notificationItem_Closing(notificationControl, args);
					// Example: canBeCanceled false, so a handler setting Cancel has no effect;
					// canBeCanceled true with Cancel set, so the notification stays.
					if (!canBeCanceled || !args.Cancel)
						this.notificationItem_Closed(notificationControl);
				}
			}
		}

		#endregion
	}
}
