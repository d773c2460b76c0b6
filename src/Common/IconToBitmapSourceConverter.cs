using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common.Converters
{
    public class IconToBitmapSourceConverter
    {
        public static readonly IconToBitmapSourceConverter Instance = new IconToBitmapSourceConverter();

        /// <summary>
        /// A WPF image of the icon, square in the given size in pixels, or in the icon's own size
        /// when size is null. Null when there is no icon.
        /// </summary>
        public ImageSource Convert(Icon icon, object size)
        {
            if (icon == null)
                return null;

            BitmapSizeOptions sizeOptions = size == null
                ? BitmapSizeOptions.FromEmptyOptions()
                : BitmapSizeOptions.FromWidthAndHeight(System.Convert.ToInt32(size), System.Convert.ToInt32(size));
            BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, sizeOptions);
            source.Freeze();
            return source;
        }
    }
}
