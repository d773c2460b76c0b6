using System.Windows;

namespace Common.Globalization
{
    public static class UILocalizer
    {
        /// <summary>
        /// The strings object of the current language. Inherited down the element tree, so the
        /// views below an element bind to the one set on it, and follow when it is replaced.
        /// </summary>
        public static readonly DependencyProperty LocalizedResourcesContainerProperty = DependencyProperty.RegisterAttached(
            "LocalizedResourcesContainer", typeof(object), typeof(UILocalizer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static object GetLocalizedResourcesContainer(DependencyObject element)
        {
            return element.GetValue(LocalizedResourcesContainerProperty);
        }

        public static void SetLocalizedResourcesContainer(DependencyObject element, object container)
        {
            element.SetValue(LocalizedResourcesContainerProperty, container);
        }
    }
}
