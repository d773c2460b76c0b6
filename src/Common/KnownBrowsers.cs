/*
 * Browsers the program knows; BrowserInfo.GetInfo maps each to a display name.
 */
namespace Common.Helpers
{
    public enum KnownBrowsers
    {
        IE,
        Firefox,
        Chrome,
        Opera,
        Yandex
    }
}
