/*
 * Shows a zero TimeSpan as a dash and passes any other value through unchanged for the binding to
 * format.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SELRIRA.GUI_Elements.Converters
{
    public class TimeSpanToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast fails on null or on any value that is not a TimeSpan.
            if (((TimeSpan)value) == TimeSpan.Zero)
                return "-";

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
