using System.ComponentModel;
using System.Windows;
namespace ReminderSystem.NotificationCenter
{
    /// <summary> Представляет контроллер оперирующий уведомлениями </summary>
    public interface INotificationsController
    {
        /// <summary> Возникает перед началом операции добавления популярного окна на экран </summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttachStarted;

        /// <summary> Возникает после завершения добавления популярного окна на экран</summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationAttached;

        /// <summary> Возникает после открытия окна </summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationOpened;

        /// <summary> Возникает перед закрытием окна </summary>
        event Common.ForwardedEventHandler<INotificationsController, FrameworkElement, CancelEventArgs> NotificationClosing;

        /// <summary> Возникает после закрытия окна </summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationClosed;

        /// <summary> Возникает перед началом операции удаления окна из популярного окна </summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetachStarted;

        /// <summary> Возникает после завершения операции удаления окна из популярного окна</summary>
        event Common.EventHandler<INotificationsController, FrameworkElement> NotificationDetached;

        /// <summary> Отображает уведомление </summary>
        void Notify(FrameworkElement notificationControl, Duration showDuration);

        /// <summary> Закрывает уведомление </summary>
        void Close(FrameworkElement notificationControl, bool canBeCanceled);
    }
}
