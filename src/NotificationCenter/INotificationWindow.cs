namespace ReminderSystem.NotificationCenter
{
    /// <summary> Предоставляет доступ к окну которое отображается при появлении уведомлений </summary>
    public interface INotificationWindow
    {
        /// <summary> Окно которое отображается при появлении уведомлений </summary>
        NotificationsPopupContainer NotificationContainer { get; }
    }
}
