/*
 * Value converter for bindings that turns a number of bytes into text through the current
 * language's FormatSize; it converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ReminderSystem.Localization;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// Shows a size in bytes in the current language's units.
    /// </summary>
    public class SizeConverter : IValueConverter
    {
        /// <summary>
        /// Convert.ToInt64 accepts any numeric type or numeric string; null gives 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ReminderSystemLocalizedResources.Current.FormatSize(System.Convert.ToInt64(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
