using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Common
{
    public enum IconSize
    {
        Extra32 = 32
    }

    /// <summary>
    /// What the path stands for; ApplicationFolder: a program's file or folder, shown with the
    /// icon the shell gives it.
    /// </summary>
    public enum FolderType
    {
        ApplicationFolder
    }

    public static class IconHelper
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_LINKOVERLAY = 0x8000;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The icon of a file or folder, in the given size. A path ending in ",index" takes the
        /// icon at that index in the file; otherwise the shell's icon for the path, with the
        /// shortcut arrow when linkOverlay is set. Null when there is none.
        /// </summary>
        public static Icon GetIcon(string path, bool linkOverlay, IconSize size, FolderType folderType)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            IntPtr hIcon = IntPtr.Zero;
            Match m = Regex.Match(path, @"^(.+),(-?\d+)$");
            if (m.Success)
            {
                IntPtr[] large = new IntPtr[1];
                if (ExtractIconEx(m.Groups[1].Value, int.Parse(m.Groups[2].Value), large, null, 1) > 0)
                    hIcon = large[0];
            }
            else
            {
                SHFILEINFO info = new SHFILEINFO();
                uint flags = SHGFI_ICON | SHGFI_LARGEICON | (linkOverlay ? SHGFI_LINKOVERLAY : 0);
                if (SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), flags) != IntPtr.Zero)
                    hIcon = info.hIcon;
            }

            if (hIcon == IntPtr.Zero)
                return null;

            try
            {
                using (Icon icon = Icon.FromHandle(hIcon))
                {
                    return new Icon(icon, (int)size, (int)size);
                }
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }
    }
}
