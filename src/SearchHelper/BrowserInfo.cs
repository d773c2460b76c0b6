/*
 * Maps a known browser to its display name.
 */
using Common.Helpers;

namespace SearchHelper.Helpers
{
    public class BrowserInfo
    {
        /// <summary>
        /// Set only inside GetInfo; each call returns a new object.
        /// </summary>
        public string Name { get; private set; }

        public static BrowserInfo GetInfo(KnownBrowsers browser)
        {
            // Yandex, and any value outside the enum such as a cast integer, falls to the default
            // branch and gets the Yandex name.
            switch (browser)
            {
                case KnownBrowsers.IE:
                    return new BrowserInfo { Name = "Internet Explorer" };
                case KnownBrowsers.Firefox:
                    return new BrowserInfo { Name = "Mozilla Firefox" };
                case KnownBrowsers.Chrome:
                    return new BrowserInfo { Name = "Google Chrome" };
                case KnownBrowsers.Opera:
                    return new BrowserInfo { Name = "Opera" };
                default:
                    return new BrowserInfo { Name = "Yandex Browser" };
            }
        }
    }
}
