/*
 * Finds the installed program behind a shortcut by searching the uninstall entries in the
 * registry. It walks the current user's hive and then the local machine's, and in each it reads
 * the native and the Wow6432Node uninstall keys and each entry's DisplayName. The first
 * case-insensitive exact match is returned at once. Otherwise the first entry whose name contains
 * the shortcut's name is kept and returned at the end.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace SearchHelper.Uninstaller
{
    public static class ScannerUninstallRegistry
    {
        /// <summary>
        /// Both views are read so that 32-bit programs on a 64-bit system are found too; a key that
        /// is missing is skipped.
        /// </summary>
        private static readonly string[] uninstallKeys =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        /// <summary>
        /// The installed program that a shortcut stood for: the uninstall entry, of this user or
        /// of the machine, whose display name is the shortcut's name, or else contains it. Null
        /// when none does.
        /// </summary>
        public static ProgramInfo GetUninstallObject(string linkPath)
        {
            // For Desktop\App.lnk this gives "App". An empty name would match every entry by
            // containment, so it ends the search.
            string linkName = Path.GetFileNameWithoutExtension(linkPath);
            if (string.IsNullOrEmpty(linkName))
                return null;

            ProgramInfo partialMatch = null;
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                foreach (string keyName in uninstallKeys)
                {
                    using (RegistryKey key = root.OpenSubKey(keyName))
                    {
                        if (key == null)
                            continue;

                        foreach (string subKeyName in key.GetSubKeyNames())
                        {
                            using (RegistryKey entry = key.OpenSubKey(subKeyName))
                            {
                                string displayName = entry == null ? null : entry.GetValue("DisplayName") as string;
                                if (string.IsNullOrEmpty(displayName))
                                    continue;

                                bool exact = string.Equals(displayName, linkName, StringComparison.OrdinalIgnoreCase);
                                // Only the first partial match is kept, so the order of hives and
                                // keys decides between partial matches; a later exact match still
                                // wins.
                                if (exact || (partialMatch == null && displayName.IndexOf(linkName, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    ProgramInfo info = new ProgramInfo { DisplayName = displayName, DisplayIcon = entry.GetValue("DisplayIcon") as string };
                                    if (exact)
                                        return info;
                                    partialMatch = info;
                                }
                            }
                        }
                    }
                }
            }
            return partialMatch;
        }
    }
}
