/*
 * Starts the cleaning executable that sits in this assembly's directory. Each Action method picks
 * one silent command-line parameter string from SystemConstants and passes it to StartCleanMyPC.
 * StartCleanMyPC builds a Process for that path and returns whatever HelpfulClass.SafeStartProcess
 * reports.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;


using Common;


namespace ReminderSystem.Reminders
{
    public class CleanMyPcLauncher
    {
        /// <summary>
        /// Worked out once, on first use of the class, from the running assembly's location rather
        /// than the current directory.
        /// </summary>
        private static string pathToCleanMyPC = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
            SystemConstants.CleanMyPcExecutableName);

        public static bool ActionScanFiles()
        {
            return StartCleanMyPC(SystemConstants.CleanMyPcParameter_SilentScanFiles);
        }

        public static bool ActionScanRegistry()
        {
            return StartCleanMyPC(SystemConstants.CleanMyPcParameter_SilentScanRegistry);
        }

        public static bool ActionScanAutorun()
        {
            return StartCleanMyPC(SystemConstants.CleanMyPcParameter_SilentScanAutorun);
        }

        public static bool ActionScanPrivacyData()
        {
            return StartCleanMyPC(SystemConstants.CleanMyPcParameter_SilentScanPrivacyData);
        }

        public static bool ActionEmptyRecycleBin()
        {
            return StartCleanMyPC(SystemConstants.CleanMyPcParameter_SilentEmptyBin);
        }

        public static bool ActionUninstall(string linkPath)
        {
            // Double quotes are removed before the path goes into the parameter template. A null
            // path stays null, and string.Format writes it as an empty string.
            string safeLinkPath = linkPath == null ? null : linkPath.Replace("\"", string.Empty);
            return StartCleanMyPC(string.Format(SystemConstants.CleanMyPcParameter_SilentUninstall, safeLinkPath));
        }

        public static bool StartCleanMyPC(string parameters)
        {
            Process cleanMyPC = new Process();
            cleanMyPC.StartInfo = new ProcessStartInfo(pathToCleanMyPC, parameters);
            return HelpfulClass.SafeStartProcess(cleanMyPC);
        }
    }
}
