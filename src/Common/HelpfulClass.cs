using System;
using System.Diagnostics;

namespace Common
{
    public static class HelpfulClass
    {
        /// <summary>
        /// Starts the process; false instead of an exception when it can't be started.
        /// </summary>
        public static bool SafeStartProcess(Process process)
        {
            try
            {
                return process.Start();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the address in the default browser; false when that fails.
        /// </summary>
        public static bool SafeStartBrowserLink(string url)
        {
            return SafeStartProcess(new Process { StartInfo = new ProcessStartInfo(url) { UseShellExecute = true } });
        }
    }
}
