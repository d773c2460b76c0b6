/*
 * Win32 imports to install, chain and remove a Windows hook; a CBT hook sees HCBT_ACTIVATE when a
 * window is about to be activated.
 */
using System;
using System.Runtime.InteropServices;

namespace Common.Win32
{
    public static class NativeCode
    {
        public const int WH_CBT = 5;
        public const int HCBT_ACTIVATE = 5;

        /// <summary>
        /// A delegate passed as a hook must stay referenced while it is hooked.
        /// </summary>
        public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);
    }
}
