namespace ReminderSystem
{
    public static class SystemConstants
    {
        /// <summary>
        /// Names the single-instance mutex; a running copy answers it over WCF too.
        /// </summary>
        public const string ProgramUniqueIdString = "ReminderSystem_7F3A2C61-0B4D-4E8A-9C15-2D6B8E4F1A90";

        public const string SemaphoreId = ProgramUniqueIdString + "_Semaphore";

        public const string WCFSIngleInstanceAddr = "SingleInstance";

        /// <summary>
        /// The companion cleaner, expected beside ReminderSystem.exe, and the silent actions it is
        /// started with. The uninstall action's {0} is the deleted shortcut's path.
        /// </summary>
        public const string CleanMyPcExecutableName = "CleanMyPC.exe";

        public const string CleanMyPcParameter_SilentScanFiles = "/SilentScanFiles";
        public const string CleanMyPcParameter_SilentScanRegistry = "/SilentScanRegistry";
        public const string CleanMyPcParameter_SilentScanAutorun = "/SilentScanAutorun";
        public const string CleanMyPcParameter_SilentScanPrivacyData = "/SilentScanPrivacyData";
        public const string CleanMyPcParameter_SilentEmptyBin = "/SilentEmptyBin";
        public const string CleanMyPcParameter_SilentUninstall = "/SilentUninstall \"{0}\"";
    }
}
