using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

// This Converter provides a Visibility mode for MEASUREMENTCONTROLPANEL's Tolerance ComboBox
// It should be visible only if number of channels > than 1 and FEC is set to ON
namespace SELRIRA.GUI_Elements.Converters
{
    class FECChannelsVisibility : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first value is parsed as an integer count and the second as a boolean. Both are
            // read through ToString, so text that does not parse throws.
            return (int.Parse(values[0].ToString()) > 1 && bool.Parse(values[1].ToString())) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
