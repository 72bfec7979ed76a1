using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SELRIRA.GUI_Elements.Converters
{
    /// <summary>
    /// Takes an array of values (bool), if true, then returns Visibility.Visible, otherwise Visibility.Collapsed
    /// Intended for hiding the drop-down image in ComboBox, when exporting images - usage in ScalableImages Stylesheet
    /// </summary>
    public class BoolToImageVisibilityIMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first value is read, and it must be a boolean. Any further values are
            // ignored.
            return ((bool)values[0] ? Visibility.Visible : Visibility.Collapsed);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
