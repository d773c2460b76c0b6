using System;

namespace SearchHelper.StartupManager
{
    public static class StartupManager
    {
        /// <summary>
        /// The executable's path out of a start command line: environment variables expanded,
        /// then the quoted part, or everything up to ".exe", or else the first word.
        /// </summary>
        public static string GetNormalFilePath(string commandLine)
        {
            string line = Environment.ExpandEnvironmentVariables(commandLine ?? string.Empty).Trim();
            if (line.StartsWith("\""))
            {
                int closing = line.IndexOf('"', 1);
                return closing > 0 ? line.Substring(1, closing - 1) : line.Substring(1);
            }

            int exe = line.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (exe >= 0)
                return line.Substring(0, exe + 4);

            int space = line.IndexOf(' ');
            return space > 0 ? line.Substring(0, space) : line;
        }
    }
}
