using System;

namespace Common
{
    /// <summary>
    /// Windows versions, oldest first, so they compare by age.
    /// </summary>
    public enum OSVersionEnum
    {
        Unknown,
        WinXP,
        Vista,
        Win7,
        Win8,
        Win81,
        Win10
    }

    public static class SystemProfiler
    {
        /// <summary>
        /// The running Windows version, read from Environment.OSVersion. Without a manifest that
        /// names newer versions, Windows 8.1 and 10 report themselves as 8.
        /// </summary>
        public static OSVersionEnum OsVersion
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform != PlatformID.Win32NT)
                    return OSVersionEnum.Unknown;

                Version v = os.Version;
                if (v.Major >= 10)
                    return OSVersionEnum.Win10;
                if (v.Major < 6)
                    return v.Major == 5 ? OSVersionEnum.WinXP : OSVersionEnum.Unknown;
                switch (v.Minor)
                {
                    case 0:
                        return OSVersionEnum.Vista;
                    case 1:
                        return OSVersionEnum.Win7;
                    case 2:
                        return OSVersionEnum.Win8;
                    default:
                        return OSVersionEnum.Win81;
                }
            }
        }
    }
}
