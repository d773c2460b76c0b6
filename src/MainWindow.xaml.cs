using System;
using System.Windows;
using System.Windows.Threading;
using Common;
using Microsoft.Win32;
using ReminderSystem.Controls;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Reminders;
using Common.Win32;
using System.Windows.Shell;

namespace ReminderSystem
{
    /// <summary>
    /// Главное окно.
    /// </summary>
    public partial class MainWindow : Window, INotificationWindow
    {
        /// <summary>
        /// Текущее главное окно.
        /// </summary>
        private static MainWindow current;
        /// <summary>
        /// Делегат перехватчика событий окон.
        /// </summary>
        private NativeCode.HookProc cbtCallbackDelegate;
        /// <summary>
        /// Хандл перехватчика событий окон.
        /// </summary>
        private int hook;

        /// <summary>
        /// Главное окно.
        /// </summary>
        public MainWindow()
        {
            // Set before InitializeComponent so Current is already valid while the XAML loads.
            current = this;

            InitializeComponent();

            // Kept in a field so the delegate stays alive while native code can still call it.
            cbtCallbackDelegate = new NativeCode.HookProc(CbtCallbackFunction);
            // CBT hook limited to this thread's windows.
            hook = NativeCode.SetWindowsHookEx(
                NativeCode.WH_CBT, cbtCallbackDelegate, IntPtr.Zero, AppDomain.GetCurrentThreadId());
        }

        /// <summary>
        /// Получает главное окно.
        /// </summary>
        public static MainWindow Current
        {
            get { return current; }
        }

        /// <summary>
        /// Перехватчик событий окон.
        /// </summary>
        /// <param name="code">Код перехватываемого события.</param>
        /// <param name="wParam">WParam.</param>
        /// <param name="lParam">LParam.</param>
        /// <returns>0/1.</returns>
        private int CbtCallbackFunction(int code, IntPtr wParam, IntPtr lParam)
        {
            switch (code)
            {
                // On the first activation the hook removes itself and returns 1, which under
                // WH_CBT blocks that activation. Later activations are unaffected.
                case NativeCode.HCBT_ACTIVATE:
                    NativeCode.UnhookWindowsHookEx(hook);
                    return 1;
                default:
                    // All other CBT events go on to the next hook.
                    return NativeCode.CallNextHookEx(0, code, wParam, lParam);
            }
        }

        /// <summary>
        /// Получает контейнер всплывающих уведомлений.
        /// </summary>
        public NotificationsPopupContainer NotificationContainer
        {
            get { return notificationsContainer; }
        }
    }
}
