/*
 * Keeps one topmost window per window type T as a strip along the right edge of the screen's work
 * area, and hands notification controls to that window's NotificationsPopupContainer. Notify and
 * Close run the container call on the window's dispatcher thread. The container asks for the
 * window to be shown or hidden through a visibility request, and each lifecycle event it raises
 * (attach, open, closing, closed, detach) is raised again by this manager with itself as the
 * sender. NotificationAreaWidth must be set before the first read of Current, because the window
 * is sized only once, when the manager is constructed.
 */
using System;
using System.Windows;
using System.Windows.Threading;
namespace ReminderSystem.NotificationCenter
{
    /// <summary> Singleton обеспечивающий управление popup окном для отображения уведомлений </summary>
    public class NotificationsPopupManager<T> : INotificationsController
        where T: Window, INotificationWindow, new()
    {
        #region Singleton specific

        /// <summary> Сингтон </summary>
        private static NotificationsPopupManager<T> _current = null;

        /// <summary> Сингтон </summary>
        public static NotificationsPopupManager<T> Current
        {
            get
            {
                // The instance is created on first access. If the constructor throws, _current
                // stays null and the next access tries again with a new window.
                return _current ?? (_current = new NotificationsPopupManager<T>());
            }
        }

        #endregion

        #region public T NotificationWindow {get;}
        /// <summary> Поле класса </summary>
        private T notificationWindow;

        /// <summary> Окно которое отображается при появлении уведомлений </summary>
        public T NotificationWindow
        {
            get
            {
                return notificationWindow;
            }
        }

        #endregion

        /// <summary> Ширина прямоугольника занимаемым уведомлениями </summary>
        public static double NotificationAreaWidth { get; set; }

        #region private NotificationsPopupManager() {ctor}
        /// <summary> Инициализирует экземпляр класса </summary>
        private NotificationsPopupManager()
        {
            // The work area is the screen minus the taskbar. With a work area whose Right is 1920
            // and NotificationAreaWidth 300, Left is 1620 and the window fills the full work-area
            // height from its Top. Later changes to NotificationAreaWidth do not move or resize
            // this window.
            var scrRect = SystemParameters.WorkArea;
            notificationWindow = new T()
            {
                Height = scrRect.Height,
                Width = NotificationAreaWidth,
                Top = scrRect.Top,
                Left = scrRect.Right - NotificationAreaWidth,
                Topmost = true,
            };

            // The container is read once and kept for the manager's lifetime. Every Notify and
            // Close call goes through this reference.
            notificationContainer = notificationWindow.NotificationContainer;

            // A window type whose NotificationContainer is null cannot be used. The constructor
            // throws here, before any handlers are attached.
            if (notificationContainer == null)
            {
                throw new NullReferenceException(string.Format("Свойство {0}.NotificationContainer не может возвращать null", typeof(T).Name));
            }

            // Showing and hiding the window is left to the container's requests, so the window
            // appears only when the container asks for it.
            notificationContainer.ParentWindowVisibilityStateRequested += notificationContainer_ParentWindowVisibilityStateRequested;

            // Each lambda drops the container passed as the sender and re-raises the event with
            // this manager as the sender. Subscribers to INotificationsController therefore see
            // one controller no matter which window type is used.
            notificationContainer.NotificationAttachStarted += (controller, notificationControl) => RaiseNotificationAttachStarted(notificationControl);
            notificationContainer.NotificationAttached += (controller, notificationControl) => RaiseNotificationAttached(notificationControl);

            notificationContainer.NotificationOpened += (controller, notificationControl) => RaiseNotificationOpened(notificationControl);

            // The same CancelEventArgs object is passed on, so a Cancel value set by a subscriber
            // is visible to the container once the call returns.
            notificationContainer.NotificationClosing += (controller, notificationControl, e) => RaiseNotificationClosing(notificationControl, e);
            notificationContainer.NotificationClosed += (controller, notificationControl) => RaiseNotificationClosed(notificationControl);

            notificationContainer.NotificationDetachStarted += (controller, notificationControl) => RaiseNotificationDetachStarted(notificationControl);
            notificationContainer.NotificationDetached += (controller, notificationControl) => RaiseNotificationDetached(notificationControl);
        }
        #endregion

        #region private void notificationContainer_ParentWindowVisibilityStateRequested(NotificationsPopupContainer sender, bool makeVisible)
        /// <summary> Обрабатывает запросы на смену видима отображения окна </summary>
        private void notificationContainer_ParentWindowVisibilityStateRequested(NotificationsPopupContainer sender, bool makeVisible)
        {
            // Acts only when the request differs from the window's current IsVisible state. A
            // repeated show or hide request does nothing.
            if (makeVisible && !notificationWindow.IsVisible)
                notificationWindow.Show();
            else if (!makeVisible && notificationWindow.IsVisible)
                notificationWindow.Hide();
        }
        #endregion

        #region public void Notify(FrameworkElement notificationControl, Duration showDuration)
        /// <summary>
        /// Can be called from any thread. The caller waits until the container has taken the
        /// control and the given duration.
        /// </summary>
        public void Notify(FrameworkElement notificationControl, Duration showDuration)
        {
            // Dispatcher.Invoke runs the call synchronously on the thread that owns the window,
            // which WPF requires for touching its elements. The cast gives the lambda a concrete
            // delegate type that the Delegate-typed parameter accepts.
            notificationWindow.Dispatcher.Invoke(DispatcherPriority.Normal, (Common.Action)
                (() => notificationContainer.Notify(notificationControl, showDuration))
            );
        }
        #endregion

        #region public void Close(FrameworkElement notificationControl, bool canBeCanceled)
        public void Close(FrameworkElement notificationControl, bool canBeCanceled)
        {
            // Same marshalling as Notify. canBeCanceled is passed to the container unchanged.
            notificationWindow.Dispatcher.Invoke(DispatcherPriority.Normal, (Common.Action)
                (() => notificationContainer.Close(notificationControl, canBeCanceled))
            );
        }
        #endregion

        #region public event EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;
        /// <summary> Возникает перед началом операции добавления популярного окна на экран </summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;

        /// <summary> Инициирует событие NotificationAttachStarted </summary>
        private void RaiseNotificationAttachStarted(FrameworkElement notificationControl)
        {
            // With no subscribers the event field is null, and raising it would throw. The same
            // check guards each Raise method below.
            if (NotificationAttachStarted != null)
                NotificationAttachStarted(this, notificationControl);
        }
        #endregion

        #region public event EventHandler<INotificationsController, FrameworkElement> NotificationAttached;
        /// <summary> Возникает после завершения добавления популярного окна на экран</summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttached;

        /// <summary> Инициирует событие NotificationAttached </summary>
        private void RaiseNotificationAttached(FrameworkElement notificationControl)
        {
            if (NotificationAttached != null)
                NotificationAttached(this, notificationControl);
        }
        #endregion

        #region public event EventHandler<INotificationsController, FrameworkElement> NotificationOpened;
        /// <summary> Возникает после открытия окна </summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationOpened;

        /// <summary> Инициирует событие NotificationOpened </summary>
        private void RaiseNotificationOpened(FrameworkElement notificationControl)
        {
            if (NotificationOpened != null)
                NotificationOpened(this, notificationControl);
        }
        #endregion

        #region public event ForwardedEventHandler<INotificationsController, FrameworkElement> NotificationClosing;
        /// <summary> Возникает перед закрытием окна </summary>
        public event Common.ForwardedEventHandler<INotificationsController, FrameworkElement, System.ComponentModel.CancelEventArgs> NotificationClosing;

        /// <summary> Инициирует событие NotificationClosing </summary>
        private void RaiseNotificationClosing(FrameworkElement notificationControl, System.ComponentModel.CancelEventArgs e)
        {
            // Subscribers receive the container's own CancelEventArgs, not a copy.
            if (NotificationClosing != null)
                NotificationClosing(this, notificationControl, e);
        }
        #endregion

        #region public event EventHandler<INotificationsController,FrameworkElement> NotificationClosed;
        /// <summary> Возникает после закрытия окна </summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationClosed;
        /// <summary> Инициирует событие NotificationClosed </summary>
        private void RaiseNotificationClosed(FrameworkElement notificationControl)
        {
            // Raised only after the container reports the control closed.
            if (NotificationClosed != null)
                NotificationClosed(this, notificationControl);
        }
        #endregion

        #region public event EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;
        /// <summary> Возникает перед началом операции удаления окна из популярного окна </summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;

        /// <summary> Инициирует событие NotificationDetachStarted </summary>
        private void RaiseNotificationDetachStarted(FrameworkElement notificationControl)
        {
            if (NotificationDetachStarted != null)
                NotificationDetachStarted(this, notificationControl);
        }
        #endregion

        #region public event EventHandler<INotificationsController, FrameworkElement> NotificationDetached;
        /// <summary> Возникает после завершения операции удаления окна из популярного окна</summary>
        public event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetached;

        /// <summary> Инициирует событие NotificationDetached </summary>
        private void RaiseNotificationDetached(FrameworkElement notificationControl)
        {
            // Last event in the sequence for a control, after the container has finished removing
            // it.
            if (NotificationDetached != null)
                NotificationDetached(this, notificationControl);
        }
        #endregion

        /// <summary>
        /// Set once in the constructor. Notify, Close and the visibility handler all rely on it
        /// being non-null.
        /// </summary>
        private NotificationsPopupContainer notificationContainer;
    }
}
