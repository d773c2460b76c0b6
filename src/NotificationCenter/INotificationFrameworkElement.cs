using System;
using System.ComponentModel;
using System.Windows;

namespace ReminderSystem.NotificationCenter
{
    /// <summary> Представляет базовые элементы уведомления </summary>
    public interface INotificationFrameworkElement
    {
        /// <summary> Возникает после открытия элемента </summary>
        event Action<FrameworkElement> Opened;

        /// <summary> Возникает перед закрытием элемента </summary>
        event Common.EventHandler<FrameworkElement, CancelEventArgs> Closing;

        /// <summary> Возникает после закрытия элемента </summary>
        event Action<FrameworkElement> Closed;

        /// <summary> Открывает визуальный элемент </summary>
        void Open();

        /// <summary> Закрывает визуальный элемент </summary>
        void Close(bool canBeCanceled);
    }
}
